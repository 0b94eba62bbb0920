/*
 * Shows a house banner ad whose image is read from a local file path and whose click target is a
 * URL. Both values are static so they outlast any one instance. On Start the banner is shown at
 * once in test mode, skipped on the first start of the process, requested from native Android code
 * when the path or URL is missing, or loaded from the stored path. The native side calls
 * SetBannerAdUrl and OnBannerAdAvailable, which loads the image and starts a fade-in that Update
 * drives. StartExitSequence either quits or moves the banner to the screen centre and then shows
 * an exit button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HouseBannerAdLoader : MonoBehaviour
{
    public static string BANNER_AD_IMAGE_PATH;
    public static string BANNER_AD_URL;

    public bool isTest;
    public float animationSpeed = 1.5f;
    public Transform bannerPlaceholder;
    public RectTransform exitBgPanel;
    public Button exitButton;
    private bool exitSequenceStarted = false;
    private bool IsFadingIn = false;
    private Image bannerImage;
    private float exitSequenceSpeed = 5f;
    private bool bannerClicked;

    private Vector2 bannerPosition = Vector2.zero;

    /// <summary>
    /// This is static, so only the first Start in the process skips the ad. Later instances fall
    /// through to requesting or loading it.
    /// </summary>
    private static bool isFirstStart = true;

    private void Awake()
    {
        bannerImage = bannerPlaceholder.GetComponent<Image>();
        bannerImage.color = Color.clear;
        exitBgPanel.gameObject.SetActive(false);
        exitButton.gameObject.SetActive(false);

        exitButton.onClick.AddListener((() => { OnExitClicked(); }));
        bannerClicked = false;
    }

    private void Start()
    {
        if (isTest)
        {
            bannerImage.color = Color.white;
        }
        else
        {
            bannerPlaceholder.gameObject.SetActive(false);
            // On the very first start nothing is requested or loaded, and the banner stays hidden.
            if (isFirstStart)
            {
                isFirstStart = false;
            }else if (BANNER_AD_IMAGE_PATH == null || BANNER_AD_URL == null)
            {
                RequestBannerAd();
            }
            else
            {
                PrepareAndLoad();
            }
        }
    }

    private void Update()
    {
        if (IsFadingIn)
        {
            bannerPlaceholder.gameObject.SetActive(true);
            // Each frame Lerp closes a fraction of the remaining gap, so alpha only approaches 1.
            // The 0.95 check snaps it to white and ends the fade. With animationSpeed 1.5 at 60
            // fps, each frame covers about 2.5% of the remaining distance.
            bannerImage.color = Color.Lerp(bannerImage.color, Color.white,
                animationSpeed * Time.deltaTime);
            if (bannerImage.color.a >= 0.95f)
            {
                bannerImage.color = Color.white;
                IsFadingIn = false;
            }
        }

        if (exitSequenceStarted)
        {
            UpdateExitSequence();
        }
    }

    public void SetBannerAdUrl(string bannerAdUrl)
    {
        BANNER_AD_URL = bannerAdUrl;
    }

    public void OnBannerAdAvailable(string imagePath)
    {
        // The path is stored statically so a later Start can reload the image without a new native
        // request.
        BANNER_AD_IMAGE_PATH = imagePath;
        PrepareAndLoad();
    }

    public void PrepareAndLoad()
    {
        bannerPlaceholder.gameObject.SetActive(false);
        if (!LoadImage())
        {
            return;
        }
        bannerPlaceholder.gameObject.SetActive(true);
        // Each successful call adds one more click listener to the same Button.
        bannerPlaceholder.GetComponent<Button>()
            .onClick.AddListener(delegate { OnBannerClicked(); });
        IsFadingIn = true;
    }

    /// <summary>
    /// False, with the banner hidden, when the image can't be loaded.
    /// </summary>
    public bool LoadImage()
    {
        try
        {
            WWW www = new WWW("file://" + BANNER_AD_IMAGE_PATH);
            // Until the download is done, the texture is a placeholder.
            while (!www.isDone) { }
            if (www.texture == null)
            {
                bannerPlaceholder.gameObject.SetActive(false);
                www.Dispose();
                return false;
            }
            else
            {
                Sprite sprite = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, 480, 320), Vector2.zero);
                bannerPlaceholder.GetComponent<Image>().sprite = sprite;
                www.Dispose();
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            bannerPlaceholder.gameObject.SetActive(false);
            return false;
        }
    }

    public static void RequestBannerAd()
    {
        try
        {
            AndroidJavaClass javaNativeHandler = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
            if (javaNativeHandler != null)
            {
                javaNativeHandler.CallStatic("requestBannerAd");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("requestBannerAd error: " + e);
        }
    }

    public void OnBannerClicked()
    {
        bannerClicked = true;
        NativeHandler.ToURL(BANNER_AD_URL);
    }

    public void StartExitSequence()
    {
        // Quits at once when the exit UI is not assigned, the banner is not showing, or the user
        // already clicked the banner.
        if (exitBgPanel == null || exitButton == null || !bannerPlaceholder.gameObject.activeSelf || bannerClicked)
        {
            Application.Quit();
            return;
        }

        // A second call while the panel is active does nothing, so the animation is not restarted.
        if (!exitBgPanel.gameObject.activeSelf)
        {
            exitBgPanel.gameObject.SetActive(true);
            exitSequenceStarted = true;
        }
    }

    public void UpdateExitSequence()
    {
        // Lerp never reaches the 1.5 target exactly, so the sequence ends once scale passes 1.49.
        // Only then does the exit button appear.
        if (bannerPlaceholder.GetComponent<RectTransform>().localScale.x >= 1.49f)
        {
            exitButton.gameObject.SetActive(true);
            exitSequenceStarted = false;
            return;
        }

        // The field starts at zero, so on the first frame the anchors jump near the lower-left
        // corner and then ease toward the centre (0.5, 0.5). Anchors and pivot share one value, so
        // the banner stays aligned to that point as it moves.
        bannerPosition = Vector3.Lerp(bannerPosition, new Vector2(0.5f, 0.5f),
            exitSequenceSpeed * Time.deltaTime);
        bannerPlaceholder.GetComponent<RectTransform>().anchorMax = bannerPosition;
        bannerPlaceholder.GetComponent<RectTransform>().anchorMin = bannerPosition;
        bannerPlaceholder.GetComponent<RectTransform>().pivot = bannerPosition;
        bannerPlaceholder.GetComponent<RectTransform>().localScale =
            Vector3.Lerp(bannerPlaceholder.GetComponent<RectTransform>().localScale,
                new Vector2(1.5f, 1.5f), exitSequenceSpeed * Time.deltaTime);
    }

    public void OnExitClicked()
    {
        Application.Quit();
    }
}
