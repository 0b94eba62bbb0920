/*
 * Wraps PlayerPrefs with typed getters and setters for the current bike, money, per-level unlocks,
 * stars and best times, sound and music switches, steering type, high score and the rated flag.
 * Most setters only write in memory and reach disk when Save is called. SetCurrentBike and
 * SetHighScore save immediately.
 */
using UnityEngine;

public class PrefsHelper {

	public static void SetCurrentBike(int index) {
		PlayerPrefs.SetInt ("current_bike", index);
		PlayerPrefs.Save ();
	}

	public static int getCurrentBike() {
		return PlayerPrefs.GetInt ("current_bike", 0);
	}

	/// <summary>
	/// A level counts as unlocked when its flag is 1; a missing key reads as 0, meaning locked.
	/// </summary>
	public static void UnlockLevel(int index) {
        PlayerPrefs.SetInt("level_" + index, 1);
	}
	
	public static bool IsLevelUnlocked(int index) {
        return 1 == PlayerPrefs.GetInt("level_" + index, 0);
	}

	public static int GetMoney() {
		return PlayerPrefs.GetInt ("player_money", 0);
	}

	public static void SetMoney(int money) {
		PlayerPrefs.SetInt ("player_money", money);
	}

    /// <summary>
    /// Reads the stored total, changes it and writes it back. DeductMoney lets the total go below
    /// zero, so callers check the balance first.
    /// </summary>
    public static void AddMoney(int money)
    {
        int oldMoney = PlayerPrefs.GetInt("player_money", 0);
		PlayerPrefs.SetInt ("player_money", oldMoney + money);
    }

    public static void DeductMoney(int money)
    {
        int oldMoney = PlayerPrefs.GetInt("player_money", 0);
		PlayerPrefs.SetInt ("player_money", oldMoney - money);
    }

    public static void SetLevelStars(int levelIndex, int starsCount)
    {
        PlayerPrefs.SetInt("level_stars_" + levelIndex, starsCount);
    }

    public static int GetLevelStars(int levelIndex)
    {
        return PlayerPrefs.GetInt("level_stars_" + levelIndex, 0);
    }

	/// <summary>
	/// Any value other than 1 reads as off, and a missing key reads as on.
	/// </summary>
	public static bool IsSoundOn() {
		int result = PlayerPrefs.GetInt ("is_sound_on", 1);
		bool isOn = true;
		if (result == 1) {
			isOn = true;
		} else {
			isOn = false;
		}
		return isOn;
	}

	public static void SetSoundOn(bool status) {
		int value = status ? 1 : 0;
		PlayerPrefs.SetInt ("is_sound_on", value);
	}

	/// <summary>
	/// Same rule as sound: only 1 is on, and the default is on.
	/// </summary>
	public static bool IsMusicOn() {
		int result = PlayerPrefs.GetInt ("is_music_on", 1);
		bool isOn = true;
		if (result == 1) {
			isOn = true;
		} else {
			isOn = false;
		}
		return isOn;
	}

	public static void SetMusicOn(bool status) {
		int value = status ? 1 : 0;
		PlayerPrefs.SetInt ("is_music_on", value);
	}

	public static void SetSteeringTypeIndex(int index) {
		PlayerPrefs.SetInt ("steering_type", index);
	}

	/// <summary>
	/// When nothing is stored, the steering type index is 1.
	/// </summary>
	public static int GetSteeringTypeIndex() {
		return PlayerPrefs.GetInt ("steering_type", 1);
	}

	public static void Save() {
		PlayerPrefs.Save ();
	}

    public static void SetHighScore(int score)
    {
        PlayerPrefs.SetInt("high_score", score);
        PlayerPrefs.Save();
    }

    public static int GetHighScore()
    {
        return PlayerPrefs.GetInt("high_score", 0);
    }

    public static void SetLevelTime(int levelIndex, int seconds)
    {    
        PlayerPrefs.SetInt("level_time_" + levelIndex, seconds);
    }

    /// <summary>
    /// Returns -1 when no time is recorded, and callers test for a negative value.
    /// </summary>
    public static int GetLevelTime(int levelIndex)
    {
        return PlayerPrefs.GetInt("level_time_" + levelIndex, -1);
    }

    public static void SetRated() 
    {
        PlayerPrefs.SetInt("game_rated", 1);
    }

    public static bool IsRated()
    {
        return 1 == PlayerPrefs.GetInt("game_rated", 0);
    }
}
