/*
 * Switches between the start menu and the level-select panel, passes menu actions to
 * NativeHandler, and clears the crash counter each time this scene starts. Escape exits through
 * NativeHandler from the start menu, or goes back from level select.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public Transform menuStart;
    public Transform menuLevelSelect;
    public GameObject btnRateUs;

    void Start() {
		// Resets timeScale in case the game scene was left while paused.
		Time.timeScale = 1;
        ShowLevelSelectMenu(false);
        ShowMainMenu(true);
        // The rate button appears only until the rated flag has been stored.
        if (!PrefsHelper.IsRated())
        {
            btnRateUs.SetActive(true);
        }
        // Clears the static counter so the next level starts with the native enter call.
        GameController.CRASH_COUNT = 0;

        NativeHandler.ShowAdmobBannerAd();
	}

    public void OnPlayClicked()
    {
        ShowMainMenu(false);
        ShowLevelSelectMenu(true);
        NativeHandler.OnMenuBreak();
    }

    public void OnGarageClicked() {
        ShowMainMenu(true);
        // Loads the scene that follows this one in the build order.
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void ShowLevelSelectMenu(bool isVisible)
    {
        menuLevelSelect.gameObject.SetActive(isVisible);
    }

    public void ShowMainMenu(bool isVisible)
    {
        menuStart.gameObject.SetActive(isVisible);
    }

    public void OnBackClicked()
    {
        ShowLevelSelectMenu(false);
        ShowMainMenu(true);
    }

    public void OnMoreGameClicked()
    {
        NativeHandler.ToMoreApps();
    }

    public void OnWhatsNewClicked()
    {
        NativeHandler.ToURL("http://ixmelix.com");
    }

    public void OnRateUsClicked()
    {
        // Marks the game as rated and saves it before leaving, so the button stays hidden on later
        // starts.
        PrefsHelper.SetRated();
        PrefsHelper.Save();
        NativeHandler.ToURL("market://details?id=com.ixmelix.bike.bikerace3d");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Chooses by which panel is active: the start menu exits, the level select returns to
            // it.
            if (menuStart.gameObject.activeSelf)
            {
                NativeHandler.OnMenuExit();
            }
            else
            {
                OnBackClicked();
            }
        }
    }

    public void OnMenuBreakCallback()
    {
    }
        
}
