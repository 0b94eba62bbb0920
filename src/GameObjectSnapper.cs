/*
 * Breaks a snappable object when the rear wheel stops touching it. Particles burst at the object,
 * the collider turns off so the snap happens once, a sound plays and the object is hidden.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class GameObjectSnapper : MonoBehaviour {

	public GameObject snappingGameObject;
	public ParticleSystem emitter;
	public AudioClip snapSound;

	void Start() {
		emitter = GameObject.Find ("snap_emitter").GetComponent<ParticleSystem>();
	}

	void OnCollisionExit(Collision collisionInfo) {
		if (collisionInfo.transform.tag == "rear_wheel") {
			if (emitter != null) {
                emitter.transform.position = snappingGameObject.transform.position;
				emitter.Emit(70);
			}
            GetComponent<Collider>().enabled = false;
			GetComponent<AudioSource>().PlayOneShot (snapSound);
			snappingGameObject.SetActive (false);
		}
	}
}
