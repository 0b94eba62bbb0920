using UnityEngine;

public class Checkpoint : MonoBehaviour {

	/// <summary>
	/// A copy of GameController.score taken when the last checkpoint was reached.
	/// </summary>
	public static Score scoreAtLastPoint;
	private static Vector3 lastPosition = Vector3.zero;

	void Awake () {
		// A level's start forgets the checkpoint of the level played before.
		lastPosition = Vector3.zero;
		scoreAtLastPoint = null;
	}

	void OnTriggerEnter (Collider other) {
		lastPosition = transform.position;
		scoreAtLastPoint = GameController.score.GetACopy ();
	}

	/// <summary>
	/// Vector3.zero until a checkpoint of this level is reached.
	/// </summary>
	public static Vector3 GetLastPosition() {
		return lastPosition;
	}
}
