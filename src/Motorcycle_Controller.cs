/*
 * Drives the bike each frame from either the on-screen controls or the arrow keys. It applies
 * forward force, a brake against velocity and lean torque to the child body's Rigidbody, and
 * counts full turns of that body as flips. Awake finds the child named body, and Start points the
 * main camera's SmoothFollow at it. A shared static flag set by Pause and Resume stops input and
 * flip counting on every bike. Each flip reports to the GameController set through
 * SetGameController and to motorUIController, so both must be assigned before a flip completes.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {

	public bool forMobile = false;
	public MotorbikeUIController motorUIController;
	public AudioClip crowdCheering;

	public float acceleration = 20f;
	public float brakeForce = 5f;
	public float leanTorque = 200f;
	public float jumpForce = 8f;

	/// <summary>
	/// Static, like Pause and Resume: GameController pauses whichever bike is current.
	/// </summary>
	private static bool isPaused = false;

	private GameController gameController;
	private Rigidbody body;
	private float lastAngle;
	private float turnedAngle = 0f;

	void Awake () {
		body = transform.FindChild ("body").GetComponent<Rigidbody> ();
	}

	void Start () {
		lastAngle = body.transform.eulerAngles.z;
		Camera.main.GetComponent<SmoothFollow> ().target = body.transform;
	}

	public void SetGameController (GameController gameController) {
		this.gameController = gameController;
	}

	public static void Pause () {
		isPaused = true;
	}

	public static void Resume () {
		isPaused = false;
	}

	public void Jump () {
		body.AddForce (Vector3.up * jumpForce, ForceMode.Impulse);
	}

	public void PlayCrowdCheering () {
		GetComponent<AudioSource> ().PlayOneShot (crowdCheering);
	}

	void Update () {
		if (isPaused) {
			return;
		}
		bool accelerate = forMobile ? motorUIController.accelerate : Input.GetKey (KeyCode.UpArrow);
		bool brake = forMobile ? motorUIController.brake : Input.GetKey (KeyCode.DownArrow);
		bool left = forMobile ? motorUIController.left : Input.GetKey (KeyCode.LeftArrow);
		bool right = forMobile ? motorUIController.right : Input.GetKey (KeyCode.RightArrow);

		if (accelerate) {
			body.AddForce (body.transform.right * acceleration);
		}
		if (brake) {
			// The brake pushes against velocity in proportion to it: a velocity of (10, 0, 0) with
			// brakeForce 5 gives a force of (-50, 0, 0).
			body.AddForce (-body.velocity * brakeForce);
		}
		// Leaning left lifts the nose (a turn about z toward positive angles).
		if (left) {
			body.AddTorque (new Vector3 (0, 0, leanTorque));
		}
		if (right) {
			body.AddTorque (new Vector3 (0, 0, -leanTorque));
		}
		CountFlips ();
	}

	/// <summary>
	/// A turn within a degree of 360 counts as full, since the body's angle carries rounding.
	/// </summary>
	private void CountFlips () {
		float angle = body.transform.eulerAngles.z;
		// DeltaAngle gives the shortest signed step, so going from 359 to 1 adds +2 rather than
		// -358, and turnedAngle keeps a running total.
		turnedAngle += Mathf.DeltaAngle (lastAngle, angle);
		lastAngle = angle;
		if (turnedAngle >= 359f) {
			// The overshoot carries on: a total of 359.5 leaves -0.5 toward the next flip.
			turnedAngle -= 360f;
			gameController.BackFlipDone ();
			motorUIController.ShowAnimatedMessage ("BACK FLIP!");
		} else if (turnedAngle <= -359f) {
			turnedAngle += 360f;
			gameController.FrontFlipDone ();
			motorUIController.ShowAnimatedMessage ("FRONT FLIP!");
		}
	}
}
