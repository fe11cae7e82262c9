/*
 * Runs a blender while the left mouse button stays held after clicking an object tagged Car, which
 * drives blade spin, jug shake, button travel, audio fade, particles and bulb colour. Update reads
 * the mouse first, then eases the button and volume, then spins the blade only while running. The
 * blade's timer fires periodic blasts that fling nearby tagged rigidbodies.
 */
using UnityEngine;

public class Blender : MonoBehaviour
{

	public Transform blade;
	public Transform jug;
	public Transform button;
	private float smoothingSpeed;
	public SpriteRenderer bulb;
	public float speed = 20f;
	public float blastTime = 1f;
	public float force = 2f;
	private bool IsRunning;
	private ParticleSystem[] ps;
	private AudioSource aud;

	void Start ()
	{
		aud = GetComponent<AudioSource> ();
		ps = GetComponentsInChildren<ParticleSystem> ();
	}

	void Update ()
	{

		PressButton ();
		PushButton ();

		if (IsRunning) {
			RotateBlade ();
		}

	}

	void PressButton ()
	{
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// The ray reaches 100 units, but releasing the button anywhere stops the blender.
			if (Physics.Raycast (ray, out hit, 100) && hit.collider.tag=="Car") {
				IsRunning = true;
				PlayPS ();
				bulb.color=Color.green;
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			IsRunning = false;
			StopPS ();
			bulb.color=Color.red;
			smoothingSpeed = 70f;
			jug.localRotation=Quaternion.Euler(0f,270f,0f);
		}
	}

	float timer;

	void RotateBlade ()
	{
		// Rotation is speed degrees per frame, not per second.
		blade.Rotate (Vector3.up * speed);
		timer += Time.deltaTime;

		if (timer > blastTime) {
			timer = 0f;
			Boom ();
		}


		// Jitters x and z by up to 5 degrees while keeping the resting yaw of 270.
		Vector3 tempRotation= Random.insideUnitSphere*5f;
		tempRotation.y = 270f;
		jug.localRotation = Quaternion.Euler (tempRotation);


	}

	void PushButton ()
	{
		if (IsRunning) {
			Vector3 tempPos = button.localPosition;
			tempPos.z = 2.2f;
			button.localPosition = Vector3.Lerp (button.localPosition, tempPos, Time.deltaTime * 7f);
			aud.volume = Mathf.Lerp (aud.volume, 1f, Time.deltaTime * 3f);
		} else {
			Vector3 tempPos = button.localPosition;
			tempPos.z = 3f;
			button.localPosition = Vector3.Lerp (button.localPosition, tempPos, Time.deltaTime * 7f);
			aud.volume = Mathf.Lerp (aud.volume, 0f, Time.deltaTime * 6f);

		}

	}

	void PlayPS ()
	{
		foreach (ParticleSystem p in ps) {
			p.enableEmission = true;
		}
	}

	void StopPS ()
	{
		foreach (ParticleSystem p in ps) {
			p.enableEmission = false;
		}
	}

	void Boom ()
	{
		Collider[] col = Physics.OverlapSphere (blade.position, 10f);
		foreach (Collider c in col) {
			if (c.tag == "ZomRoot" || c.tag == "Coin") {

				// Each body gets two pushes. One has random strength between force and twice
				// force, from a point up to 2 units off the blade. The other has plain force, from
				// 3 units above the blade.
				c.GetComponent<Rigidbody> ().AddExplosionForce ((force + Random.Range (0f, force)), blade.position + Random.insideUnitSphere * 2f, 4f);
				c.GetComponent<Rigidbody> ().AddExplosionForce (force, new Vector3 (blade.position.x, blade.position.y + 3f, blade.position.z), 4f);
				
				
			}
		}
	}

}
