/*
 * Holds the touch-control state as public flags that UI buttons set on press and clear on release.
 * Throttle and brake take the pressed state as an argument, while each lean direction has separate
 * press and release handlers. It can also show a message label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MotorbikeUIController : MonoBehaviour {

    public Text message;
	public bool accelerate, brake, left, right;

    public void OnThrottlePressed(bool pressed) {
        accelerate = pressed;
    }

    public void OnBrakePressed(bool pressed)
    {
        brake = pressed;
    }

    public void OnLeanLeftPressed() {
        left = true;
    }

    public void OnLeanLeftReleased()
    {
        left = false;
    }

    public void OnLeanRightPressed() {
        right = true;
    }

    public void OnLeanRightReleased()
    {
        right = false;
    }

    public void ShowAnimatedMessage(string message) {
        this.message.text = message;
        this.message.gameObject.SetActive(true);
    }
}
