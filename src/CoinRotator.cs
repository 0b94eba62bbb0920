/*
 * Spins a coin around its Y axis every frame; picking it hides both the coin and its progress-bar
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinRotator : MonoBehaviour {

	public float speed = 60f;
	public GameObject coinIndicator;

	void Update () {
        transform.Rotate(0, speed * Time.deltaTime, 0);
	}

    public void PickCoin() {
        coinIndicator.SetActive(false);
        gameObject.SetActive(false);
    }
}
