/*
 * Drives the level progress bar. It finds the current level's coins, checkpoint, start and finish
 * by path under the level name, places a marker for each coin and the checkpoint along the slider
 * area, and moves the slider to the player's X progress every frame. Coin markers are handed to
 * each CoinRotator, so picking a coin hides its marker. ResetToLastCheckpoint restores coin
 * visibility from a Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorsController : MonoBehaviour {
	
	public RectTransform handleSlideArea;

	public Transform levelStartPoint;
	public Transform levelEndPoint;

	public Transform player;
	public Transform[] coins;
	public Transform[] checkpoints;

	public RectTransform coinIndicatorPrefab;
	public RectTransform checkpointIndicatorPrefab;

	public Slider playerProgress;

	private RectTransform[] coinIndicators;
	private RectTransform[] checkpointIndicators;

    /// <summary>
    /// Expects the level to contain coins, checkpoints/Checkpoint, checkpoints/level_start and
    /// checkpoints/finish. Only that one checkpoint is tracked. The finish and its trigger child
    /// are both tagged Finish.
    /// </summary>
    private void InitRefs() {
        coins = GetChildren(GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/coins").transform);
        checkpoints = new Transform[1];
        checkpoints[0] = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/Checkpoint").transform;
        levelStartPoint = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/level_start").transform;
        levelEndPoint = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/finish").transform;
        levelEndPoint.tag = "Finish";
        levelEndPoint.FindChild("finish trigger").tag = "Finish";
    }

    void Start () {

        InitRefs();
        // Sized after InitRefs, so the arrays match the coins and checkpoint just found.
        coinIndicators = new RectTransform[coins.Length];
		checkpointIndicators = new RectTransform[checkpoints.Length];

		// init coins
		for(int i = 0; i < coins.Length; i ++) {
			coins[i].tag = "Coin";
            RectTransform coinIndicator = Instantiate(coinIndicatorPrefab);
			coinIndicator.SetParent(handleSlideArea, false);
			// Gives the coin its marker, so that picking the coin hides the marker as well.
			coins[i].GetComponent<CoinRotator>().coinIndicator = coinIndicator.gameObject;
			// distance = (current_X - levelStart_X) / (levelEnd_X - levelStart_X)
			float distance = (coins[i].position.x - levelStartPoint.position.x)
				/ (levelEndPoint.position.x - levelStartPoint.position.x);
			// Worked example: with start X 0, end X 200 and a coin at X 50, the ratio is 0.25. On
			// a 400-pixel area the marker sits 100 pixels right of the template's position.
			float pixelDistance = distance * handleSlideArea.rect.width;
			Vector3 coinPos = coinIndicatorPrefab.localPosition;
			coinPos.x = coinPos.x + pixelDistance;
			coinIndicator.localPosition = coinPos;
            coinIndicators[i] = coinIndicator;
		}

        // The template marker is hidden after cloning, so only the placed copies show.
        coinIndicatorPrefab.gameObject.SetActive(false);

		// init checkpoints
        for (int i = 0; i < checkpoints.Length; i++)
        {
			checkpoints[i].tag = "Checkpoint";
			RectTransform checkpointIndicator = Instantiate(checkpointIndicatorPrefab);
			checkpointIndicator.SetParent(handleSlideArea, false);

            float distance = (checkpoints[i].position.x - levelStartPoint.position.x) 
                / (levelEndPoint.position.x - levelStartPoint.position.x);
			float pixelDistance = distance * handleSlideArea.rect.width;
            Vector3 checkpointPos = checkpointIndicatorPrefab.localPosition;
			checkpointPos.x = checkpointPos.x + pixelDistance;
            checkpointIndicator.localPosition = checkpointPos;
		}

        // The checkpoint template is hidden in the same way.
        checkpointIndicatorPrefab.gameObject.SetActive(false);
	}

	void Update () {
        // This ratio is not clamped; before the start or past the finish it leaves 0..1, and the
        // slider holds it at its limits.
        float playerProgressValue = (player.position.x - levelStartPoint.position.x)
						/ (levelEndPoint.position.x - levelStartPoint.position.x);
		playerProgress.value = playerProgressValue;
	}

	private Transform[] GetChildren(Transform transform) {
		Transform[] children = new Transform[transform.childCount];
		for(int j = 0; j < children.Length; j ++) {
			children[j] = transform.GetChild (j);
		}
		return children;
	}

    /// <summary>
    /// First shows every coin and marker, then hides those whose transform is in the collected
    /// list. Coins taken after the checkpoint therefore reappear.
    /// </summary>
    public void ResetToLastCheckpoint(Score checkpointScore)
    {
        // show all coins
        for (int j = 0; j < coins.Length; j++)
        {
            coins[j].gameObject.SetActive (true);
            coinIndicators[j].gameObject.SetActive(true);
        }

        // hide collected coins
        for (int j = 0; j < coins.Length; j++)
        {
            if (checkpointScore.collectedStars.Contains(coins[j]))
            {
                coins[j].gameObject.SetActive(false);
                coinIndicators[j].gameObject.SetActive(false);
            }
        }
    }
}
