/*
 * Sends a random train from the first train's starting position after 15 to 19 seconds, then every
 * 25 to 39 seconds, reactivating it and playing a sound.
 */
using UnityEngine;

public class TrainSystem : MonoBehaviour {
	public Transform[] train;
	Vector3 iniPos;
	AudioSource aud;

	// Use this for initialization
	void Start () {

		aud = GetComponent<AudioSource> ();
		iniPos = train [0].position;
	
		Invoke ("ResetTrain", Random.Range (15, 20));
	}
	
	void ResetTrain () {

		aud.Play ();
		int r = Random.Range (0, train.Length);
		train [r].position = iniPos;
		train [r].gameObject.SetActive (true);
		Invoke ("ResetTrain", Random.Range (25, 40));
	}
}
