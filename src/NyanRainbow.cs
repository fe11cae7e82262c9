/*
 * Each frame, copies the parent's position and its rotation turned a further 90 degrees about X.
 */
using UnityEngine;

public class NyanRainbow : MonoBehaviour {
	
	public Transform parent;

	void Update () 
	{
		transform.position = parent.position;
		Vector3 vec = parent.rotation.eulerAngles;
		vec.x += 90;
		transform.rotation = Quaternion.Euler(vec);
	}
}
