/*
 * Moves a rigidbody backward along its forward axis at speed units per second, and every 13
 * seconds flips its yaw to reverse direction.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{

	private Rigidbody rig;
	public float speed = 20f;

	void Start ()
	{
		rig = GetComponent<Rigidbody> ();
		InvokeRepeating ("ChangeDir", 13f, 13f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		rig.MovePosition (transform.position + transform.forward * Time.deltaTime * -speed);
	}

	void ChangeDir ()
	{
		Vector3 tempEuler = transform.eulerAngles;
		// Any yaw other than exactly 0 resets to 0.
		if (tempEuler.y == 0) {
			tempEuler.y = 180f;
		} else {
			tempEuler.y = 0;
		}

		transform.eulerAngles = tempEuler;
	}
}
