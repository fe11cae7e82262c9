/*
 * Saves a screenshot on Space or from the context menu as Capture0.png, Capture1.png and so on,
 * scaled by resMultiplier.
 */
using UnityEngine;

public class baso : MonoBehaviour {

	void Update () {
		if (Input.GetKeyDown (KeyCode.Space))
						Capture ();
	}

	public int i;
	public int resMultiplier=4;
	[ContextMenu ("CaptureNow")]
	void Capture(){
	Application.CaptureScreenshot ("Capture" + i + ".png", resMultiplier);
		i++;
	}
}
