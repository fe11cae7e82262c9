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
		// The ground starts clear at the next activation and fades in to activeColor again.
		Color faded = ground.color;
		faded.a = 0;
		ground.color = faded;
	}

	void Disable(){
		
		gameObject.SetActive (false);

		fader ();
	}
}
