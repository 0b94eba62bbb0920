/*
 * Manages one page of level-select plates. On start it collects each LevelPlate under the holder
 * and attaches a click listener that stores the plate's level index and loads the game scene. It
 * then fills the plates. Paging shifts the first shown index by the number of plates.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
    public Transform levelPlatesHolder;
    private LevelPlate[] levelPlates;

    private int firstLevelIndex = 0;

	void Start () {

        levelPlates = new LevelPlate[levelPlatesHolder.childCount];
        for (int i = 0; i < levelPlatesHolder.childCount; i ++) {
            levelPlates[i] = levelPlatesHolder.GetChild(i).GetComponent<LevelPlate>();
            AddLevelClickListener(levelPlates[i].GetComponent<Button>(), levelPlates[i]);
        }

        InitializeLevelPlates(firstLevelIndex);
    }

    private void AddLevelClickListener(Button btn, LevelPlate lp) {
        // The lambda captures the plate, not an index, so each click reports the level that plate
        // currently shows, even after paging.
        btn.onClick.AddListener(() => {
            OnLevelClicked(lp);
        });
    }

    void Update()
    {

    }

    private void InitializeLevelPlates(int fromLevelIndex) {
        // Plate i shows level i + fromLevelIndex.
        for (int i = 0; i < levelPlates.Length; i ++) {
            levelPlates[i].Initialize();
            levelPlates[i].UpdatePlate(i + fromLevelIndex);
        }
    }

    public void OnLevelClicked(LevelPlate lp)
    {
        LevelSelector.SELECTED_LEVEL = lp.levelIndex;
        // The game scene follows the main menu (0) and the garage (1).
        Application.LoadLevel(2);
    }

    public void OnBackClicked()
    {

    }

    /// <summary>
    /// Goes back one page and stops at zero. With 12 plates, index 12 becomes 0, and 0 stays 0.
    /// </summary>
    public void OnPreviusSetClicked() {
        firstLevelIndex -= levelPlates.Length;
        if (firstLevelIndex < 0) firstLevelIndex = 0;
        for (int i = 0; i < levelPlates.Length; i++)
        {
            levelPlates[i].UpdatePlate(i + firstLevelIndex);
        }
    }

    /// <summary>
    /// Moves forward one page without a cap. Indices with no saved data show as locked, starless
    /// and with no time.
    /// </summary>
    public void OnNextSetClicked() {
        firstLevelIndex += levelPlates.Length;
        for (int i = 0; i < levelPlates.Length; i++)
        {
            levelPlates[i].UpdatePlate(i + firstLevelIndex);
        }
    }
}
