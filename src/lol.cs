/*
 * Keeps this trigger on the Player-tagged object and animates Zombie- or Dog-tagged colliders only
 * while they are inside it.
 */
using UnityEngine;

public class lol : MonoBehaviour {

	private Transform player;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Copies position only, so this object keeps its own rotation.
		transform.position = player.position;
	}

	void OnTriggerEnter(Collider c){
		if (c.tag == "Zombie" || c.tag == "Dog"){
			c.GetComponent<Animator>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider c){
		if (c.tag == "Zombie" || c.tag == "Dog"){
			c.GetComponent<Animator>().enabled = false;
		}
	}
}
