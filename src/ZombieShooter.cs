/*
 * Launches a random zombie prefab or a coin from this object's position with an impulse, and
 * jitters the main camera. Shake runs once per launch and every frame while shaker is set, moving
 * the camera at most once per timeToShake seconds.
 */
using UnityEngine;

public class ZombieShooter : MonoBehaviour {

	public GameObject[] zombie;
	public GameObject coin;
	public Vector3 force;
	private Transform cam;
	private Vector3 camPos;
	private float timer;
	public bool shaker;
	public float timeToShake = .05f;

	// Use this for initialization
	void Start () {
		cam = Camera.main.transform;
		// Offsets are applied to this saved start position, so repeated shakes never drift.
		camPos = cam.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(shaker){
			Shake ();
		}
	}

	public void Shake(){
		timer += Time.deltaTime;
		if(timer > timeToShake){
			// Each axis gets its own offset in [-0.1, 0.1].
			cam.position = camPos + new Vector3(Random.Range(-.1f,.1f),Random.Range(-.1f,.1f),Random.Range(-.1f,.1f));
			timer = 0;
		}
	}

	public void Shoot(){
		int n = Random.Range (0, zombie.Length);
		GameObject bullet = Instantiate (zombie[n],transform.position, Quaternion.identity) as GameObject;

		// The impulse goes to the "Hips" child's Rigidbody.
		bullet.transform.FindChild ("Hips").GetComponent<Rigidbody> ().AddForce (force, ForceMode.Impulse);
		
		Shake ();
	}
	public void ShootCoin(){
		GameObject bullet = Instantiate (coin,transform.position, Quaternion.identity) as GameObject;

		bullet.GetComponent<Rigidbody> ().AddForce (force, ForceMode.Impulse);
		// Torque scales force by an integer from -100 to 99, because the integer Random.Range
		// excludes its maximum.
		bullet.GetComponent<Rigidbody> ().AddTorque (force * Random.Range (-100, 100), ForceMode.Impulse);
		
		Shake ();
	}
}
