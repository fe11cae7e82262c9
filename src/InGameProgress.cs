/*
 * Holds run progress and settings on an object that survives scene loads. Awake restores the saved
 * toggles from PlayerPrefs before this object's Start builds the three resolution choices from the
 * current screen.
 */
using UnityEngine;

public class InGameProgress : MonoBehaviour {

	public int coinsCollected, zomsKilled, wavesSurvived, gameScene, endlessTime;
	public string survTime;
	public bool IsAAOn, wasEndless, CoinDoubler;
	public bool IsMusicOn = true, IsShadowOn = true, IsShakeOn = true;
	 
	[HideInInspector]
	public Vector2 [] allres;


	// Use this for initialization
	void Awake () {

		DontDestroyOnLoad (gameObject);
		UpdateSettingsMenu ();
	}

    private void Start()
    {
        GetResolutions();
    }

    void GetResolutions(){
        
        Resolution currres = Screen.currentResolution;
        Vector2 screenres = new Vector2(currres.width, currres.height);

        // Holds half, three-quarter and full size; for example, 1920x1080 gives 960x540, 1440x810
        // and 1920x1080.
        allres = new Vector2[3];
        allres[0] = screenres / 2;
        allres[1] = screenres / 4 * 3;
        allres[2] = screenres;

    }

	void UpdateSettingsMenu(){
		
		// Load saved settings
		if (PlayerPrefs.GetInt ("Music", 1) == 1) {
			IsMusicOn = true;
		} else {
			IsMusicOn = false;
		}

		if (PlayerPrefs.GetInt ("Shadows", 1) == 1) {
			IsShadowOn = true;
		} else {
			IsShadowOn = false;
		}

		// Anti-aliasing and shake default to off when nothing is saved, while music and shadows
		// default to on.
		if (PlayerPrefs.GetInt ("AntiAliasing", 0) == 1) {
			IsAAOn = true;
		} else {
			IsAAOn = false;
		}

		if (PlayerPrefs.GetInt ("Shake", 0) == 1) {
			IsShakeOn = true;
		} else {
			IsShakeOn = false;
		}

	}
}
