/*
 * Pushes the body along its forward axis every physics step with MovePosition. Non-train objects
 * play a particle burst and a sound when hit by a Bullet-tagged object, and train objects
 * deactivate on touching a Respawn-tagged object.
 */
using UnityEngine;

public class Destructy : MonoBehaviour {
	public float speed;
	Rigidbody rig;
	AudioSource aud;
	[SerializeField] AudioClip cling;
	ParticleSystem HitpPs;
	public bool IsTrain;

	void OnEnable () {
	}

	void Awake () {
		aud = GetComponent<AudioSource>();
		rig = GetComponent<Rigidbody>();
		if (!IsTrain) {
			HitpPs = GetComponentInChildren<ParticleSystem>();
		}
    }
	
	void FixedUpdate () {
		// Moves speed units per second. deltaTime inside FixedUpdate returns the fixed step.
		rig.MovePosition(transform.position + transform.forward * Time.deltaTime * speed);
	}

	void OnCollisionEnter (Collision c) {
		if (!IsTrain) {
			if (c.gameObject.tag == "Bullet") {
				HitpPs.transform.position = c.transform.position;
				HitpPs.Play();
				aud.PlayOneShot(cling);
			}
		} else {
			if (c.gameObject.tag == "Respawn") {
				gameObject.SetActive(false);
			}
		}
	}
}
