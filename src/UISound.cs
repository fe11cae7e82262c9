/*
 * Plays one of four menu clips as one-shots on the attached audio source, so quick repeated
 * presses overlap instead of cutting each other off.
 */
using UnityEngine;

public class UISound : MonoBehaviour {

	public AudioClip select, back, special1, NextPrev;
	AudioSource aud;
	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource>();
	}

	public void SelectSound()
	{
		aud.PlayOneShot(select);
	}

	public void BackSound ()
	{
		aud.PlayOneShot (back);
	}

	public void SpecialSound1()
	{
		aud.PlayOneShot (special1);
	}

	public void NextPrevSound()
	{
		aud.PlayOneShot (NextPrev);
	}


}
