using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// The one ad manager. It survives scene loads, shows interstitials and banners, and gives the
/// reward of a gift or doubler video when that video finishes.
/// </summary>
public class Advertisements : MonoBehaviour, IRewardedVideoAdListener {

	public static Advertisements GlobalAds;

	public InGameProgress progress;
	public int GiftAd_Num;
	public bool IsDoublerAd;
	[SerializeField] int giftCoins = 50;
	[SerializeField] string appKey;

	bool rewardPending;
	MenuManager rewardMenu;
	Text rewardText;

	void Awake () {
		DontDestroyOnLoad (gameObject);
		GlobalAds = this;
		Appodeal.initialize (appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
		Appodeal.setRewardedVideoCallbacks (this);
	}

	void Start () {
		progress = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
	}

	public void ShowIS () {
		Appodeal.show (Appodeal.INTERSTITIAL);
	}

	public void HideBanner () {
		Appodeal.hide (Appodeal.BANNER);
	}

	public void ShowBannerBottom () {
		Appodeal.show (Appodeal.BANNER_BOTTOM);
	}

	public void HideBannerBottom () {
		Appodeal.hide (Appodeal.BANNER);
	}

	/// <summary>
	/// A video with no reward, as the results screen shows.
	/// </summary>
	public void ShowAvailableRewardedVideo () {
		rewardPending = false;
		Appodeal.show (Appodeal.REWARDED_VIDEO);
	}

	public void ShowDoublerAd (MenuManager menu) {
		ShowRewarded (null, menu);
	}

	public void ShowGiftAd (Text coinsText, MenuManager menu) {
		ShowRewarded (coinsText, menu);
	}

	void ShowRewarded (Text coinsText, MenuManager menu) {
		rewardText = coinsText;
		rewardMenu = menu;
		rewardPending = true;
		Appodeal.show (Appodeal.REWARDED_VIDEO);
	}

	/// <summary>
	/// Rewards only a video that ShowGiftAd or ShowDoublerAd asked for; IsDoublerAd tells which.
	/// </summary>
	public void onRewardedVideoFinished (double amount, string name) {
		if (!rewardPending)
			return;
		rewardPending = false;

		if (IsDoublerAd) {
			progress.CoinDoubler = true;
			rewardMenu.DoublerActivation ();
		} else {
			PlayerMaker.maker.MyMoney += giftCoins;
			PlayerMaker.maker.SaveCoins ();
			rewardText.text = PlayerMaker.maker.MyMoney.ToString ();
			GiftAd_Num++;
			rewardMenu.PlayCoinPS ();
		}
	}
}
