/*
 * Runs the main menu's settings, stats and shop panels. Start finds the progress object, shows the
 * saved stats, matches the toggle buttons to its flags, and reapplies shake, shadows and the saved
 * resolution. Each toggle flips a flag on the progress object, moves the button knob and writes a
 * PlayerPrefs key. The panel toggles swap the active canvas and show or hide a bottom banner
 * unless the player is ad-free. Link buttons open web pages. The rating button also grants coins
 * and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	public Canvas menuCanvas;
	public Canvas settingCanvas;
	public Canvas BuyCanvas;
	public Canvas statCanvas;

	public Transform Environment;

	public Image aaButton;
	public Image musicButton;
	public Image shadowButton;
	public Image shakeButton;

	public Light menuLight;

	public Text maxKills;
	public Text max_Timed_Kills;
	public Text maxTime;
	public Text maxWaves;
	public Text totalKills;
	public Text totalWaves;
	public Text coinsCount;
	public Text resText;

	public Color onColor, offColor;

	InGameProgress progress;
	public GameObject rateButton;
	public int resId;

	void SetResolution()
	{
		// Index 1 is used when nothing has been saved, and the index has to be valid for
		// progress.allres.
		resId = PlayerPrefs.GetInt ("resolutionId", 1);
		int xx = (int)progress.allres[resId].x;
		int yy = (int)progress.allres [resId].y;
		resText.text = xx + " X " + yy;
		// The third argument requests fullscreen.
		Screen.SetResolution (xx, yy, true);

	}


	public void ChangeResolution(bool next)
	{
	
		// Wraps around. With 4 entries, next from 3 goes to 0 and previous from 0 goes to 3.
		if (next) {
		
			resId++;
			if (resId >= progress.allres.Length) {
				resId = 0;
			}

		} else {
		
			resId--;

			if (resId < 0) {
			
				resId = (progress.allres.Length -1);
			}

		}

		// Saved so SetResolution picks the same entry on the next start.
		PlayerPrefs.SetInt ("resolutionId", resId);
		int xx = (int)progress.allres [resId].x;
		int yy = (int)progress.allres [resId].y;
		resText.text = xx + " X " + yy;
		Screen.SetResolution (xx, yy, true);
	}

	void Start () {

		// Has to run first because every following call reads progress.
		progress = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
		UpdateStats ();
		UpdateSettingsUI ();
		SetShake ();
		SetShadow ();

		if (!PlayerMaker.maker.showRateOption) {
		
			rateButton.SetActive(false);
		
		}

		SetResolution ();
	
	}

	void UpdateStats()
	{
		int K = PlayerPrefs.GetInt ("highestKills", 0);
		int W = PlayerPrefs.GetInt ("highestWaves", 0);
		int tK = PlayerPrefs.GetInt ("totalKills", 0);
		int tW = PlayerPrefs.GetInt ("totalWaves", 0);
		int tK_T = PlayerPrefs.GetInt ("highestKills_T", 0);
		// Stored in seconds. For example 125 shows as 02:05.
		int time = PlayerPrefs.GetInt ("maxTime");

		maxKills.text = K.ToString ();
		maxWaves.text = W.ToString ();
		totalKills.text = tK.ToString ();
		totalWaves.text = tW.ToString ();
		max_Timed_Kills.text = tK_T.ToString ();

		int minutes = Mathf.FloorToInt(time / 60);  
		int seconds = Mathf.FloorToInt(time - minutes * 60); 
		string formattedTime = string.Format("{0:00}:{1:00}",minutes, seconds);

		maxTime.text = formattedTime;
	}

	void UpdateSettingsUI()
	{
		if (progress.IsAAOn) {

			SetButtonOn(aaButton);
		} else {
		
			SetButtonOff(aaButton);
		}

		if (progress.IsMusicOn) {

			SetButtonOn(musicButton);
		} else {

			SetButtonOff(musicButton);
		}

		if (progress.IsShadowOn) {

			SetButtonOn(shadowButton);
		} else {

			SetButtonOff(shadowButton);
		}

		if (progress.IsShakeOn) {

			SetButtonOn(shakeButton);
		} else {

			SetButtonOff(shakeButton);
		}

	}

	public void SettingToggle(bool On)
	{
		if (On) {
		
			menuCanvas.gameObject.SetActive (false);
			settingCanvas.gameObject.SetActive (true);


			if(!PlayerMaker.maker.IsAdFree)
			{
				Advertisements.GlobalAds.ShowBannerBottom();
			}
		}else {
		
			menuCanvas.gameObject.SetActive(true);
			settingCanvas.gameObject.SetActive (false);
			if(!PlayerMaker.maker.IsAdFree)
			{
				Advertisements.GlobalAds.HideBannerBottom();
			}
		}
	}

	public void StatsToggle(bool On)
	{
		if (On) {
		
			menuCanvas.gameObject.SetActive (false);
			statCanvas.gameObject.SetActive (true);


			if(!PlayerMaker.maker.IsAdFree)
			{
				Advertisements.GlobalAds.ShowBannerBottom();
			}
		}else {
		
			menuCanvas.gameObject.SetActive(true);
			statCanvas.gameObject.SetActive (false);
			if(!PlayerMaker.maker.IsAdFree)
			{
				Advertisements.GlobalAds.HideBannerBottom();
			}
		}
	}

		public void ShopToggle(bool On)
	{
		if (On) {
		
			Environment.gameObject.SetActive(false);
			BuyCanvas.gameObject.SetActive (true);
		}else {
		
			Environment.gameObject.SetActive(true);
			BuyCanvas.gameObject.SetActive (false);

		
		}
	}

	public void SetAA()
	{
	
		if (!progress.IsAAOn) {

			progress.IsAAOn = true;
			SetButtonOn(aaButton);
			// Turning it on sets 2 antialiasing samples.
			QualitySettings.antiAliasing = 2;
			PlayerPrefs.SetInt ("AntiAliasing", 1);
		} else {

			progress.IsAAOn = false;
			SetButtonOff(aaButton);
			QualitySettings.antiAliasing = 0;
			PlayerPrefs.SetInt("AntiAliasing", 0);
		}
	}
	
	public void ShadowToggle()
	{

		if (!progress.IsShadowOn) {

			progress.IsShadowOn = true;
			SetButtonOn(shadowButton);
		
		} else {

			progress.IsShadowOn = false;
			SetButtonOff(shadowButton);
		
		}

		// Applies the light's shadows and saves the choice, and Start also calls it.
		SetShadow ();
	
	}

	void SetShadow()
	{
		if (progress.IsShadowOn) {

			menuLight.shadows = LightShadows.Hard;
			PlayerPrefs.SetInt("Shadows", 1);
		} else {
		
			menuLight.shadows = LightShadows.None;
			PlayerPrefs.SetInt("Shadows", 0);
		}

	}

	public void ShakeToggle()
	{
		
		if (!progress.IsShakeOn) {
			
			progress.IsShakeOn = true;
			SetButtonOn(shakeButton);
			
		} else {
			
			progress.IsShakeOn = false;
			SetButtonOff(shakeButton);
			
		}

		SetShake ();

	}

	void SetShake()
	{
		if (progress.IsShakeOn) {
		
			PlayerPrefs.SetInt("Shake", 1);
		} else {
			
			PlayerPrefs.SetInt("Shake", 0);
		}


	}

	public void MusicToggle()
	{
		if (!progress.IsMusicOn) {
			
			progress.IsMusicOn = true;
			SetButtonOn(musicButton);
			PlayerPrefs.SetInt ("Music", 1);
		} else {
			
			progress.IsMusicOn = false;
			SetButtonOff(musicButton);
			PlayerPrefs.SetInt ("Music", 0);
		}
	}

	void SetButtonOn(Image button_)
	{
		// Slides the knob 21 units to the right, while off puts it 21 units to the left.
		button_.rectTransform.anchoredPosition = new Vector2 (21, 0);
		button_.color = onColor;
	}

	void SetButtonOff(Image button_)
	{
		button_.rectTransform.anchoredPosition = new Vector2 (-21, 0);
		button_.color = offColor;
	}

	public void OpenFaceBook()
	{
		Application.OpenURL ("http://facebook.com/ExampleGames");
	}
	public void OpenInstagram()
	{
		Application.OpenURL ("http://instagram.com/ExampleGames");
	}
	public void OpenTwitter()
	{
		Application.OpenURL ("https://twitter.com/examplegames");
	}
	public void OpenYoutube()
	{
		Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID");

	}
	public void OpenPlayStore()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");

		// Adds 80 coins, then saves the coins and the extra data so the reward and the hidden
		// rating button persist.
		PlayerMaker.maker.MyMoney += 80;

		PlayerMaker.maker.showRateOption = false;
		coinsCount.text = PlayerMaker.maker.MyMoney.ToString ();
		PlayerMaker.maker.SaveCoins();
		PlayerMaker.maker.SaveExtra();
		rateButton.SetActive(false);

	}



}
