/*
 * Runs the loading screen. SwitchScene or ReplayScene picks a random tip, starts a repeating fake
 * progress counter and sets startLoad. The next Update starts the asynchronous load once and shows
 * the slider a second later. Effects shows the splash after loadingStartDelay. The slider shows
 * the fake counter, not the real load progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIControl : MonoBehaviour {

	bool loadScene;
	bool startLoad;
	int sceneToLoad;
	public Image splash;

	public Slider loadSlider;

	public Text tipText;
	public string[] tips;
	public float loadingStartDelay;
	float timer;
	float fakeLoading;

	private AsyncOperation async;


	InGameProgress prog;

	// Use this for initialization
	void Start () {


		prog = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
	}
	
	// Update is called once per frame
	void Update () {
		// loadScene makes the coroutine start only once, since startLoad stays true.
		if (startLoad && !loadScene) {
			loadScene = true;
			StartCoroutine( LoadNewScene ());

			Invoke ("LoadSlideIn", 1);
		}

		Effects ();
	
	}

	void LoadSlideIn()
	{
		loadSlider.gameObject.SetActive (true);
	}
	void Effects()
	{



		if (loadScene) {
			
			timer += Time.deltaTime;

			if (timer > loadingStartDelay && !splash.gameObject.activeInHierarchy) {
			splash.gameObject.SetActive (true);
			}

			if (loadSlider.gameObject.activeInHierarchy)
				loadSlider.value = fakeLoading;
					}
	}



	public void SetDelay(float d)
	{
		loadingStartDelay = d;
	}

	public void SwitchScene(int scene)
	{
		startLoad = true;
		sceneToLoad  = scene;

		int r = Random.Range (0, tips.Length);
				tipText.text = tips [r];

		InvokeRepeating ("FakeLoad", 0, (Random.Range (0.5f, 0.2f)));

		// The menu ad flag is set when going to scene 2 from any scene other than 3.
		if (Application.loadedLevel != 3 && scene == 2) {
			
			PlayerMaker.maker.displayMenuAd = true;
		}
	
	}

	public void ReplayScene()
	{
		startLoad = true;
		sceneToLoad= prog.gameScene;

		int r = Random.Range (0, tips.Length);
		tipText.text = tips [r];

		InvokeRepeating ("FakeLoad", 0, (Random.Range (0.5f, 0.2f)));



	}

	void FakeLoad()
	{
		fakeLoading+= Random.Range(0.0f,0.3f);
	}

	public void SwitchSceneNoLoading(int scene)
	{


		Application.LoadLevel (scene);
	}

	public void SetTimeScale(float t)
	{
		Time.timeScale =t;
	}

	IEnumerator LoadNewScene() {
		
		async = Application.LoadLevelAsync(sceneToLoad);
		

		while (!async.isDone) {

			yield return null;
		}

	}
	
}
