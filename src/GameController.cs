/*
 * Runs one play session of a level. On start it spawns the selected level and bike, wires the bike
 * to the UI, indicator and body-trigger components, and starts the clock. A crash costs a life
 * and, after a delay, respawns the bike at the last checkpoint; the crash counter's parity decides
 * whether NativeHandler is involved or the callback runs directly. When the lives run out, the
 * game pauses behind a failed dialog that can buy a continue. Completing the level turns the Score
 * into money, stars, best time and the next unlock, all stored through PrefsHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameController : MonoBehaviour {
	/// <summary>
	/// This field is static, so it survives scene reloads and counts crashes across restarts of the
	/// same level. It is cleared when moving to the next level or when the main menu starts, and
	/// its parity chooses between NativeHandler calls and direct callbacks.
	/// </summary>
	public static int CRASH_COUNT = 0;

	private MotorbikeUIController motorcycleUIController;
	private LevelIndicatorsController levelIndicatorsController;
	private BodyTrigger playerBodyTrigger;

	private bool IsGameOver = false;
	private int totalScore;

	public GameObject level;
	public float respawnTime = 3f;

	public int totalLives = 3;

	public int starCollectBonus = 250;
	public int frontFlipBonus = 300;
	public int backFlipBonus = 200;
	public int levelCompletedBonus = 200;
	public int checkpointContinueStartCost = 100;

	/// <summary>
	/// Goes down by one on each crash, and the level fails only once it drops below zero. With
	/// totalLives 3 the count goes 2, 1, 0, and the fourth crash reaches -1 and fails the level.
	/// </summary>
	private int livesCount = 3;
	/// <summary>
	/// Price of the next continue. It starts at checkpointContinueStartCost and rises by 100 after
	/// each purchase, for example 100, then 200, then 300.
	/// </summary>
	private int continueCost;
	/// <summary>
	/// Score of the current run, shared statically. Start creates it, and ResetFromLastCheckpoint
	/// replaces it with a fresh Score or a checkpoint copy.
	/// </summary>
	public static Score score;

    /// <summary>
    /// Name of the spawned level object. LevelIndicatorsController builds its GameObject.Find paths
    /// from it, so it must be set before that component starts.
    /// </summary>
    public static string CURRENT_LEVEL_NAME = null;

    public bool isTesting = false;
    public int testBikeIndex;
    public int testLevelIndex;

    public bool isTestingDirectly = false;
    public GameObject levelPrefab;

	public bool IsMobile = false;
	public bool IsMobileTest = false;

	public GameObject[] motoPrefabs;
	public GameObject[] levelPrefabs;

	public Motorcycle_Controller motorcycleController;

	public GameObject dialogLevelCompleted;
	public GameObject dialogLevelFailed;
    public GameObject dialogLevelPaused;
    public GameObject dialogAdPaused;
    public GameObject highscoreMark;

	public Text dialogLblMessage;
    public Text lblLivesCount;
    public Text lblStarsScore;
    public Text lblFrontFlipsScore;
    public Text lblBackFlipsScore;
	public Text lblLevelFinishedScore;
	public Text lblTotalScore;
    public Text lblCurrentMoney;
    public Text lblContinueAtCost;
    public Text lblLevelTime;
    public Text lblLevelFinishedTime;

    /// <summary>
    /// Set when the lives have run out. OnGameBreakCallback reads it to show the failed menu
    /// instead of respawning.
    /// </summary>
    bool IsLevelFailed = false;
    bool IsGameRunning = false;
	int selectedBikeIndex;

	/// <summary>
	/// Fetches sibling components in Awake so they are ready before Start wires the bike to them.
	/// </summary>
	void Awake () {
        motorcycleUIController = transform.GetComponent<MotorbikeUIController> ();
        levelIndicatorsController = transform.GetComponent<LevelIndicatorsController>();
	}

	void Start () {
        // Restores normal time, because timeScale is global and a pause before the scene reload
        // can have left it at 0.
        Time.timeScale = 1;
        NativeHandler.HideAdmobBannerAd();

		livesCount = totalLives;
		lblLivesCount.text = "" + livesCount;
		continueCost = checkpointContinueStartCost;
		score = new Score ();

		// spawn proper bike and level
        if (isTesting)
        {
            // In test mode, the test index overrides the level chosen in the menu.
            LevelSelector.SELECTED_LEVEL = testLevelIndex;
        }

        if (isTestingDirectly)
        {
            // Direct testing uses the assigned object as the level, without instantiating it.
            level = levelPrefab;
            CURRENT_LEVEL_NAME = level.name;
        }
        else
        {
            // Spawns the selected level at its prefab's own position. The index must be within
            // levelPrefabs.
            level = Instantiate(levelPrefabs[LevelSelector.SELECTED_LEVEL], levelPrefabs[LevelSelector.SELECTED_LEVEL].transform.position, Quaternion.identity) as GameObject;
            CURRENT_LEVEL_NAME = level.name;
        }

        // spawn bike
        selectedBikeIndex = PrefsHelper.getCurrentBike();
        if (isTesting)
        {
            // In test mode, the test bike overrides the bike saved in prefs.
            selectedBikeIndex = testBikeIndex;
        }
		GameObject bikeObject = Instantiate (motoPrefabs[selectedBikeIndex], motoPrefabs[selectedBikeIndex].transform.position, Quaternion.identity) as GameObject;
		motorcycleController = bikeObject.transform.GetComponent<Motorcycle_Controller> ();
		InitMotorcycle ();

        // Enabled only after CURRENT_LEVEL_NAME and the player transform are set, because the
        // indicators read both.
        transform.GetComponent<LevelIndicatorsController>().enabled = true;

		ResumeGame ();

        // On the first entry to this level, NativeHandler is notified. After a reload that
        // followed crashes, the enter callback runs directly and respawns through
        // ResetFromLastCheckpoint.
        if (CRASH_COUNT == 0)
        {
            NativeHandler.OnGameEnter();
        }
        else
        {
            OnGameEnterCallback();
        }
	}

	/// <summary>
	/// Wires a newly spawned bike to this controller, the touch UI and the indicators. Each bike
	/// prefab must have the child paths body and body/body_trigger.
	/// </summary>
	void InitMotorcycle() {
		motorcycleController.forMobile = IsMobile;
		motorcycleController.SetGameController (this);
		motorcycleController.motorUIController = motorcycleUIController;
		levelIndicatorsController.player = motorcycleController.transform.FindChild ("body");
		playerBodyTrigger = motorcycleController.transform.FindChild ("body/body_trigger").GetComponent<BodyTrigger> ();
		playerBodyTrigger.gameController = this;
	}

	/// <summary>
	/// Stops the clock at once and leaves the respawn to a coroutine.
	/// </summary>
	public void OnPlayerCrashed() {
		IsGameRunning = false;
		IsGameOver = true;
        StartCoroutine(RestartAtCheckPoint());
	}

	/// <summary>
	/// The life is taken before the delay, and the crash counter goes up after it. Example: the
	/// first crash gives count 1 and the direct callback; the second gives count 2 and
	/// NativeHandler.OnGameBreak.
	/// </summary>
	IEnumerator RestartAtCheckPoint() {
		livesCount --;
		yield return new WaitForSeconds (respawnTime);
        CRASH_COUNT++;
        if (CRASH_COUNT % 2 == 0)
        {
            NativeHandler.OnGameBreak();
        }
        else
        {
            OnGameBreakCallback();
        }
			
		// On mobile outside test mode the respawn here is skipped; OnAdResume and the callbacks
		// trigger it instead. An odd count has respawned through the callback above.
		if ((!IsMobile || IsMobileTest) && CRASH_COUNT % 2 == 0) {
			ResetFromLastCheckpoint(false);
		}
	}

    /// <summary>
    /// Closes the ad-pause dialog and performs the respawn that RestartAtCheckPoint skipped.
    /// </summary>
    public void OnAdResume()
    {
        dialogAdPaused.SetActive(false);
        ResetFromLastCheckpoint(false);
    }

	/// <summary>
	/// Respawns the bike unless the lives are below zero and this is not a bought continue. In that
	/// case it marks the level failed, shows the menu and freezes time.
	/// </summary>
	void ResetFromLastCheckpoint (bool bonusLife) {
		if (livesCount < 0 && !bonusLife) {
            IsLevelFailed = true;
            ShowLevelFailedMenu();
            PauseGame();
			return;
		}
        IsLevelFailed = false;
		lblLivesCount.text = "" + livesCount;
		// Destroy is deferred to the end of the frame, so the SetActive and Destroy calls further
		// down still reach this same old bike.
		Destroy (motorcycleController.gameObject);

		// reset to last level checkpoint
		Vector3 pos = Vector3.zero;
		// A last position of exactly zero counts as no checkpoint reached, so the bike restarts at
		// its prefab spot with a fresh Score. Otherwise the checkpoint's Score is copied, so
		// pickups after the respawn leave the saved one unchanged.
		if (Checkpoint.GetLastPosition() == Vector3.zero) {
			pos = motoPrefabs[selectedBikeIndex].transform.position;
            score = Score.CreateInstance();
		} else {
			pos = Checkpoint.GetLastPosition();
            score = Checkpoint.scoreAtLastPoint.GetACopy();
		}
        // Brings back coins collected after the checkpoint and keeps the earlier ones hidden.
        levelIndicatorsController.ResetToLastCheckpoint(score);

		// spawn bike
		Vector3 initialPos = motoPrefabs[selectedBikeIndex].transform.position;
		initialPos.x = pos.x;
		GameObject bikeObject = Instantiate (motoPrefabs[selectedBikeIndex], initialPos , Quaternion.identity) as GameObject;
		motorcycleController.gameObject.SetActive (false);
		Destroy (motorcycleController);
		motorcycleController = bikeObject.transform.GetComponent<Motorcycle_Controller> ();
		InitMotorcycle ();

		ResumeGame ();
	}

    /// <summary>
    /// Refreshes the balance and the current continue price before showing the dialog.
    /// </summary>
    private void ShowLevelFailedMenu()
    {
        lblCurrentMoney.text = "" + PrefsHelper.GetMoney();
        lblContinueAtCost.text = "Continue ($" + continueCost + ")";
        dialogLevelFailed.SetActive(true);
    }

	/// <summary>
	/// Reloads the current scene; the static CRASH_COUNT keeps its value.
	/// </summary>
	void Restart() {
		Application.LoadLevel (Application.loadedLevel);
	}

	public void OnJumpClicked() {
		motorcycleController.Jump ();
	}

	/// <summary>
	/// Stores the coin's transform as well as the count, so a checkpoint restore can tell which
	/// coins to hide.
	/// </summary>
	public void StarCollected(Transform star) {
		score.collectedStarsCount ++;
		score.collectedStars.Add(star);
	}

	public void FrontFlipDone() {
		score.frontFlipsCount ++;
	}

	public void BackFlipDone() {
		score.backFlipsCount ++;
	}

    /// <summary>
    /// With timeScale at 0, Time.deltaTime is zero, which freezes the level timer, coin spin and
    /// WaitForSeconds delays.
    /// </summary>
    private void PauseGame()
    {
        Motorcycle_Controller.Pause();
        Time.timeScale = 0;   
		IsGameRunning = false;
    }

    private void ResumeGame()
    {
        Time.timeScale = 1;
        Motorcycle_Controller.Resume();
		IsGameRunning = true;
    }

	/// <summary>
	/// Plays the cheer at once and shows the results after two seconds of scaled time.
	/// </summary>
	public void OnLevelCompleted() {
        motorcycleController.PlayCrowdCheering();
        StartCoroutine(DisplayLevelCompletedMenu());
    }

    IEnumerator DisplayLevelCompletedMenu()
    {
        yield return new WaitForSeconds(2);
		IsGameRunning = false;
        LevelCompleted();
    }

	/// <summary>
	/// Builds the results screen and pays out. Example with the default bonuses: 2 stars, 1 front
	/// flip and 0 back flips give 2*250 + 300 + 0 + 200 = 1000.
	/// </summary>
	public void LevelCompleted() {
        lblStarsScore.text = "stars collected: " + score.collectedStarsCount + "/3 x $" + starCollectBonus; 
		lblFrontFlipsScore.text = "front flips: " + score.frontFlipsCount + " x $" + frontFlipBonus;
		lblBackFlipsScore.text = "back flips: " + score.backFlipsCount + " x $" + backFlipBonus;
		lblLevelFinishedScore.text = "level completed: $" + levelCompletedBonus;
        lblLevelFinishedTime.text = "TIME: " + MessageFormatter.FormatLevelTime((int)score.time);

		totalScore = score.collectedStarsCount * starCollectBonus +
                        score.frontFlipsCount * frontFlipBonus + score.backFlipsCount * backFlipBonus + 
						levelCompletedBonus;
		
		PrefsHelper.AddMoney(totalScore);
        PrefsHelper.SetLevelStars(LevelSelector.SELECTED_LEVEL, score.collectedStarsCount);

		lblTotalScore.text = "TOTAL: $" + totalScore;

        int highscoreTime = PrefsHelper.GetLevelTime(LevelSelector.SELECTED_LEVEL);
        // A stored time of -1 means no record yet, so any finish counts as a new best. The value
        // is stored in whole seconds.
        if (highscoreTime < 0 || score.time < highscoreTime)
        {
            highscoreMark.SetActive(true);
            PrefsHelper.SetLevelTime(LevelSelector.SELECTED_LEVEL, (int)score.time);
        }

		// Unlocks the next index, then Save writes every pref set above to disk.
		PrefsHelper.UnlockLevel(LevelSelector.SELECTED_LEVEL + 1);
		PrefsHelper.Save ();

		dialogLevelCompleted.SetActive (true);
	}

    public void OnPauseClicked()
    {
        dialogLevelPaused.SetActive(true);
        PauseGame();
    }

    public void OnResumeClicked()
    {
        dialogLevelPaused.SetActive(false);
        ResumeGame();
    }

    public void OnMenuClicked()
    {
        // Odd crash counts go through the native exit. Even counts, including zero, load the main
        // menu directly.
        if (CRASH_COUNT % 2 == 1)
        {
            NativeHandler.OnGameExit();
        }
        else
        {
            OnGameExitCallback();
        }
    }

	public void OnRestartClicked() {
		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// Pays for a continue. Lives are set to zero, so the very next crash fails again. The price
	/// rises by 100, and the respawn is forced even though the lives are negative.
	/// </summary>
	public void OnContinueFromCheckpointClicked() {
		int totalMoney = PrefsHelper.GetMoney ();
		if (totalMoney < continueCost) {
            dialogLblMessage.text = "Ups! Not enough money to do this!";
			dialogLblMessage.gameObject.SetActive (true);
		} else {
			PrefsHelper.DeductMoney(continueCost);
			livesCount = 0;
			lblLivesCount.text = "" + livesCount;
			continueCost += 100;
			// Undoes the pause left by the failed screen before respawning.
			Time.timeScale = 1;
			dialogLevelFailed.SetActive (false);
			ResetFromLastCheckpoint (true);
		}


	}

	public void OnNextLevelClicked() {
		// At index 35 it returns to scene 0 instead of moving to another level.
		if (LevelSelector.SELECTED_LEVEL == 35) {
			Application.LoadLevel (0);
		} else {
			LevelSelector.SELECTED_LEVEL++;
            // Cleared so the next level starts with the native enter call.
            CRASH_COUNT = 0;
			Application.LoadLevel (Application.loadedLevel);
		} 
	}

    void Update()
    {
		if (IsGameRunning) {
			MeasureTime ();
		}
    }

	/// <summary>
	/// Adds scaled time, so paused periods are not counted. The label shows whole seconds.
	/// </summary>
	private void MeasureTime() {
		score.time+= Time.deltaTime;
		lblLevelTime.text = MessageFormatter.FormatLevelTime((int)score.time);

	}

    /// <summary>
    /// Entering behaves like a break: it respawns unless the level has already failed.
    /// </summary>
    public void OnGameEnterCallback()
	{
		OnGameBreakCallback ();
	}

	public void OnGameBreakCallback()
	{
        if (IsLevelFailed)
        {
            ShowLevelFailedMenu();
        }
        else
        {
            ResetFromLastCheckpoint(false);
        }
	}

    public void OnGameExitCallback()
    {
        Application.LoadLevel(0);
    }
}
