/*
 * Offers two callable actions: switching its own GameObject off, or disabling its Animator.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour {

	public void Deactivate() {
        gameObject.SetActive(false);
    }

    public void StopAnimation() {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.enabled = false;
    }
}
