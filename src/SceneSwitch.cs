using UnityEngine;

public class SceneSwitch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void SwitchScene(int sceneId)
	{

		// Loads at once with no loading screen; sceneId is a build index.
		Application.LoadLevel (sceneId);
	}

	
}
