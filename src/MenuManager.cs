/*
 * Drives the main menu. Start hides the banner and shows an interstitial once if the player is not
 * ad-free and a menu ad is pending. It also restores the gift-button and doubler indicators.
 * Button methods toggle Animator parameters on the camera and canvas to move between views. The ad
 * buttons pass this object to the Advertisements.GlobalAds ad calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	Animator CamAnim;
	public Animator CanvasAnim, nameAnim;
	public ParticleSystem coinsPS;
	public Image vidButton;
	public Text coinsCount;
	public Sprite greyGift;
	AudioSource aud;
	public GameObject modeUI, checkMark, DoublerConfirm;

	// Use this for initialization
	void Start () {

		CamAnim = Camera.main.GetComponent<Animator> ();
		aud = GetComponent<AudioSource> ();
		Advertisements.GlobalAds.HideBanner ();

		if (!PlayerMaker.maker.IsAdFree && PlayerMaker.maker.displayMenuAd) {
			Advertisements.GlobalAds.ShowIS ();
			// Clearing the flag stops the interstitial from showing on the next menu load until
			// something sets it again.
			PlayerMaker.maker.displayMenuAd = false;
		}

		// A count above one greys the gift button on load, while TakeGift still allows gifts while
		// the count is below three.
		if (Advertisements.GlobalAds.GiftAd_Num > 1)
			vidButton.sprite = greyGift;

		if (Advertisements.GlobalAds.progress.CoinDoubler)
			checkMark.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame. Escape only opens the exit prompt, and CancelExit or ExitGame handle
		// the answer.
		AskExit ();
	}

	void AskExit(){

		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			CanvasAnim.SetBool ("AskExit", true);

		} 

	}

	public void CancelExit  (){
		CanvasAnim.SetBool ("AskExit", false);

	}

	public void ExitGame(){
		
		Application.Quit ();

	}


	public void ActivateCoinDoubler() {
        if (!Advertisements.GlobalAds.progress.CoinDoubler)
        {
            // Sets the flag that TakeGift clears, marking this ad request as the doubler one.
            Advertisements.GlobalAds.IsDoublerAd = true;
            Advertisements.GlobalAds.ShowDoublerAd(this);
        }
    }

	public void DoublerActivation () {
		checkMark.SetActive (true);
		DoublerConfirm.SetActive (true);
	}

	public void HideDoublerConfirm () {
		DoublerConfirm.SetActive (false);
	}

	public void TakeGift () {
		if (Advertisements.GlobalAds.GiftAd_Num < 3) {
			Advertisements.GlobalAds.IsDoublerAd = false;
			Advertisements.GlobalAds.ShowGiftAd (coinsCount, this);
			if (Advertisements.GlobalAds.GiftAd_Num > 0)
				vidButton.sprite = greyGift;
		}
	}

	public void PlayCoinPS(){

		// Waits 0.2 s before PlayCoinNow plays the coin particles and sound.
		Invoke ("PlayCoinNow", 0.2f);
	}

	void PlayCoinNow(){
		coinsPS.Play ();
		aud.Play ();
	}

	public void ZoomIn(){

		CamAnim.SetBool ("Zoom", true);
		CanvasAnim.SetBool ("Zoom",true);
		nameAnim.SetTrigger ("NameIn");

	}

	public void ZoomOut(){

		CamAnim.SetBool ("Zoom", false);
		CanvasAnim.SetBool ("Zoom",false);
		nameAnim.SetTrigger ("NameOut");

	}

	public void ChooseModes(){

		CanvasAnim.SetBool ("Mode", true);

	}

	public void Back_Modes(){

		CanvasAnim.SetBool ("Mode", false);

	}

	public void LetsPlay(){ 

		// Closes the mode panel before starting the camera's play animation.
		CanvasAnim.SetBool ("Mode", false);
		CamAnim.SetBool ("Play", true);
			
	}

	public void OpenMoreGames(){
		
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}

}
