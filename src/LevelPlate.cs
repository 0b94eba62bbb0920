/*
 * Fills one level-select button from saved progress. Initialize must run first, because it looks
 * up the level label, time label, three star images and disabled overlay by child name.
 * UpdatePlate then fills them for a given level index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPlate : MonoBehaviour {

    public Image[] stars;
    public Text labelLevel;
    public Text labelTime;
    public Transform panelDisabled;

    public int levelIndex = 0;

	void Start () {
	}

    public void Initialize() {
        labelLevel = transform.FindChild("lbl_level").GetComponent<Text>();
        labelTime = transform.FindChild("lbl_time").GetComponent<Text>();
        stars = new Image[3];
        for (int i = 0; i < stars.Length; i ++) {
            stars[i] = transform.FindChild("star" + i).GetComponent<Image>();
        }
        panelDisabled = transform.FindChild("disabled");
    }

    public void UpdatePlate(int levelIndex) {
        this.levelIndex = levelIndex;
        // Shows the level number counting from 1.
        labelLevel.text = "" + (levelIndex + 1);
        int levelStars = PrefsHelper.GetLevelStars(levelIndex);
        bool isUnlocked = PrefsHelper.IsLevelUnlocked(levelIndex);
        int levelTime = PrefsHelper.GetLevelTime(levelIndex);
        // A value of -1 from PrefsHelper means no time has been recorded.
        if (levelTime < 0)
        {
            labelTime.text = "--:--";
        }
        else
        {
            labelTime.text = MessageFormatter.FormatLevelTime(levelTime);
        }
        

        for (int i = 0; i < stars.Length; i++)
        {
            // Star i turns gold when the saved count is greater than i. For example, 2 stars
            // colour star0 and star1 gold and leave star2 white.
            if (i + 1 <= levelStars)
            {
                stars[i].color = new Color(1f, 0.843f, 0f);
            }
            else
            {
                stars[i].color = new Color(1f, 1f, 1f);
            }
        }

        // Locked levels show the disabled overlay.
        panelDisabled.gameObject.SetActive(!isUnlocked);
    }
}
