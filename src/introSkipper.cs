using UnityEngine;

public class introSkipper : MonoBehaviour {
	public float delay = 3;

	// Use this for initialization
	void Start () {
		// Loads scene index 1 after delay seconds.
		Invoke ("Skip", delay);
	}
	
	void Skip(){
		Application.LoadLevel (1);
	}
}
