/*
 * Holds one run's flip and coin counters, the collected coin transforms and the elapsed time.
 * GetACopy makes an independent snapshot with its own list, which checkpoint restores use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score {

	public int frontFlipsCount = 0;
	public int backFlipsCount = 0;
	public int collectedStarsCount = 0;
	public List<Transform> collectedStars = new List<Transform>();
    public float time = 0f;

	/// <summary>
	/// Declared without override, so it hides object.ToString only when called through a
	/// Score-typed reference.
	/// </summary>
	public string ToString() {
		return "front flips: " + frontFlipsCount + ", back flips: " + backFlipsCount + ", collected stars: " + collectedStarsCount;
	}

	public Score GetACopy() {
		Score s = new Score ();
        s.frontFlipsCount = this.frontFlipsCount;
        s.backFlipsCount = this.backFlipsCount;
        s.collectedStarsCount = this.collectedStarsCount;
        s.collectedStars = new List<Transform>(this.collectedStars);
        s.time = this.time;
		return s;
	}

	/// <summary>
	/// Gives the same result as new Score(), because the field initializers already set everything
	/// to zero.
	/// </summary>
	public static Score CreateInstance() {
		Score score = new Score ();
        score.collectedStarsCount = 0;
        score.frontFlipsCount = 0;
        score.backFlipsCount = 0;
        score.time = 0f;
		return score;
	}
}
