/*
 * Makes a car react to bullet hits. A hit lowers its target height by 0.1, and Update eases the
 * car toward that height each frame while the lights blink. Two timed Invokes then restore the
 * height after 0.3 s and stop the blinking after 2 s.
 */
using UnityEngine;

public class MapCarCont : MonoBehaviour {

	public Light [] lights;
	AudioSource aud;
	bool hit;
	float iniTargetY, targetY;
	float ping = 12;
	// Use this for initialization
	void Start () {
	
		// Blinking, OnCollisionEnter and Still index lights 0 and 1, so the car needs at least two
		// child lights.
		lights = GetComponentsInChildren<Light> ();
		iniTargetY = targetY = transform.position.y;

		aud = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 newPos = transform.position;
			newPos.y = targetY;
			transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime*12);

		if(hit)
			Blinking ();
	}

	void Blinking(){

		lights[0].intensity = Mathf.PingPong(Time.time*ping,8);
		lights[1].intensity = Mathf.PingPong(Time.time*ping,8);

	}

	void OnCollisionEnter(Collision c){

		// The hit flag ignores further bullets until Still clears it, so the timers are not
		// restarted mid-reaction.
		if (!hit && (c.gameObject.tag == "Bullet")) {

			targetY = iniTargetY- 0.1f;
			Invoke ("ResetY", 0.3f);
			Invoke ("Still", 2f);
			aud.Play ();
			hit = true;
			lights[0].enabled = true;
			lights[1].enabled = true;
		}

	}

	void ResetY(){
		
		targetY = iniTargetY;

	}

	void Still(){

		hit = false;
		lights [0].enabled = false;
		lights [1].enabled = false;

	}
}
