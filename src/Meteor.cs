using UnityEngine;

public class Meteor : MonoBehaviour {

	SpriteRenderer ground;
	public Color activeColor;
	Rigidbody meteor;

	// Use this for initialization
	void Start () {
		meteor = GetComponentInChildren<Rigidbody> ();
		ground = GetComponent<SpriteRenderer> ();

	}

	void OnEnable(){

		// Each activation lasts two seconds before the object deactivates itself.
		Invoke ("Disable", 2f);
	}
	
	// Update is called once per frame
	void Update () {
		
		ground.color = Color.Lerp (ground.color, activeColor, Time.deltaTime * 10);

		// Travels 4 units per second against its forward axis.
		meteor.MovePosition (meteor.position +(-4*Time.deltaTime*meteor.transform.forward));
	}

	void fader(){
		activeColor.a = 0;
	}

	void Disable(){
		
		gameObject.SetActive (false);

		fader ();
	}
}
