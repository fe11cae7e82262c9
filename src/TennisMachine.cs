/*
 * Once a second, fires the next ball in a fixed ring of rigidbodies from the spawn point with a
 * forward impulse and spin, wrapping back to the first ball and playing a sound.
 */
using UnityEngine;

public class TennisMachine : MonoBehaviour {


	public Rigidbody[] ball;
	public Transform Spawn;
	AudioSource aud;
	int r;
	// Use this for initialization
	void Start () {

		aud = GetComponent<AudioSource> ();
		InvokeRepeating ("ShootBall", 1, 1);
	
	}
	
	void ShootBall () {

		ball [r].transform.position = Spawn.position;
		ball [r].AddForce (Spawn.forward * 5, ForceMode.Impulse);
		ball [r].AddTorque (Vector3.forward * 3000, ForceMode.Impulse);

		r++;
		if (r == ball.Length) {
			r = 0;
		}
		aud.Play ();
	}
}
