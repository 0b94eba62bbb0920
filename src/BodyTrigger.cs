/*
 * Turns the rider body's trigger contacts into game events: a Coin is scored and picked up, the
 * first Finish contact completes the level, and the first contact with anything but a Checkpoint
 * counts as a crash, once only.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public GameController gameController;
	private bool crashed = false;
	private bool finished = false;

	void OnTriggerEnter (Collider other) {
		// Tags are set by LevelIndicatorsController; anything untagged is the ground.
		if (other.tag == "Coin") {
			gameController.StarCollected (other.transform);
			other.GetComponent<CoinRotator> ().PickCoin ();
		} else if (other.tag == "Finish") {
			if (!finished) {
				finished = true;
				gameController.OnLevelCompleted ();
			}
		} else if (other.tag != "Checkpoint" && !crashed) {
			crashed = true;
			gameController.OnPlayerCrashed ();
		}
	}
}
