/*
 * Slides a pause panel in and out and toggles the game between paused and running. Pause hides the
 * HUD, enables the blur, moves the camera box near the player and sets timeScale to 0, and UnPause
 * undoes all of these except the camera move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class PMenu : MonoBehaviour {

	private RectTransform rTransform;
	public bool isPaused;
	public GameObject Hud;
	private BlurOptimized bOp;
	private Transform cam;
	private Transform pauseTarget;

	// Use this for initialization
	void Start () 
	{
		rTransform = GetComponent<RectTransform>();
		bOp = Camera.main.GetComponent<BlurOptimized>();
		cam = GameObject.FindGameObjectWithTag("CamBox").transform;
		pauseTarget = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isPaused)
		{
			Vector2 vector = rTransform.anchoredPosition;
			// The step is 15 units per frame and is not scaled by deltaTime, so the panel still
			// slides while Time.timeScale is 0. Starting from 90, it reaches -90 in 12 frames.
			vector.x = Mathf.MoveTowards(vector.x, -90, 15);
			rTransform.anchoredPosition = vector;
		}
		else
		{
			Vector2 vector = rTransform.anchoredPosition;
			vector.x = Mathf.MoveTowards(vector.x, 90, 15);
			rTransform.anchoredPosition = vector;
		}
	}

	public void Pause()
	{
		Hud.SetActive(false);
		bOp.enabled = true;
		cam.position = pauseTarget.position + new Vector3(1,2,-0.5f);
		isPaused = true;
		Time.timeScale = 0;
	}

	public void UnPause()
	{
		Hud.SetActive(true);
		bOp.enabled = false;
		Time.timeScale = 1;
		isPaused = false;
	}
}
