/*
 * Drives the main menu scene through its public buttons and checks what can be seen afterwards:
 * animator booleans, sounds played, coins and their label, scene loads and ad counters. Each test
 * starts with World.Fresh and World.ToMenu. It then moves simulated time forward with Engine.Frame
 * or Engine.Run, so timed loads and coroutines finish before the asserts run. To check that saved
 * values persist, World.Launch is given the string that World.Fresh returned, and the menu is
 * reopened.
 */
using System;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu, gift coins, the coin doubler and the loading screen.</summary>
public class MenuTests
{
	[Fact]
	public void MenuButtonsDriveTheAnimatorsAndEscapeAsksToExit ()
	{
		World.Fresh ();
		World.ToMenu ();
		var menu = World.Find<MenuManager> ();
		// The camera's animator is separate from the menu's canvas and name animators. All three
		// are checked together because ZoomIn sets a flag on each of them.
		var cam = Camera.main.GetComponent<Animator> ();

		menu.ZoomIn ();
		Assert.True (cam.GetBool ("Zoom") && menu.CanvasAnim.GetBool ("Zoom") && menu.nameAnim.GetBool ("NameIn"));
		menu.ZoomOut ();
		Assert.False (cam.GetBool ("Zoom") || menu.CanvasAnim.GetBool ("Zoom"));
		Assert.True (menu.nameAnim.GetBool ("NameOut"));
		menu.ChooseModes ();
		Assert.True (menu.CanvasAnim.GetBool ("Mode"));
		menu.Back_Modes ();
		Assert.False (menu.CanvasAnim.GetBool ("Mode"));
		menu.ChooseModes ();
		menu.LetsPlay ();
		// LetsPlay closes the mode panel as well as starting the camera's Play transition, so Mode
		// reads false again here.
		Assert.False (menu.CanvasAnim.GetBool ("Mode"));
		Assert.True (cam.GetBool ("Play"));

		// Escape is injected as a key press and is acted on during the next frame, so one frame
		// runs before AskExit is checked.
		Input.keysDown.Add (KeyCode.Escape);
		Engine.Frame (1 / 60f);
		Assert.True (menu.CanvasAnim.GetBool ("AskExit"));
		menu.CancelExit ();
		Assert.False (menu.CanvasAnim.GetBool ("AskExit"));
		menu.ExitGame ();
		Assert.True (Application.quitCalled);
		menu.OpenMoreGames ();
		Assert.StartsWith ("https://play.google.com/store/apps/dev", Application.openedURL);

		var sound = World.Find<UISound> ();
		sound.SelectSound ();
		sound.BackSound ();
		sound.SpecialSound1 ();
		sound.NextPrevSound ();
		// The array follows the order of the four calls above, which shows that each sound method
		// played its own clip exactly once.
		Assert.Equal (new[] { sound.select, sound.back, sound.special1, sound.NextPrev }, sound.GetComponent<AudioSource> ().played);
	}

	[Fact]
	public void MenuFxPutsUpPropsByTheDate ()
	{
		World.Fresh ();
		World.ToMenu ();
		DateTime now = DateTime.Now;
		// The two windows are worked out from the same clock the menu reads, so the expected props
		// match whatever day the test runs.
		bool halloween = now.Month == 10 && now.Day >= 21 || now.Month == 11 && now.Day <= 10;
		bool christmas = now.Month == 12 && now.Day >= 18 || now.Month == 1 && now.Day <= 20;
		var fx = World.Find<MenuFX> ();
		Assert.Equal (halloween, fx.nightProps.activeSelf);
		Assert.Equal (christmas, fx.XmasProps.activeSelf);
		// Day props show only when neither window applies, so at most one of the three prop sets
		// is active.
		Assert.Equal (!halloween && !christmas, fx.dayProps.activeSelf);
		Assert.Equal (halloween, fx.P_Light.enabled && fx.P_Light.gameObject.activeSelf);
	}

	[Fact]
	public void InterstitialShowsOnComingBackToTheMenuUnlessAdFree ()
	{
		World.Fresh ();
		World.ToMenu ();
		int shown = Appodeal.interstitialsShown;
		// A round trip to scene 3 and back to scene 2 shows no interstitial. Each 2.5 s run covers
		// the loading screen's delay.
		World.Find<UIControl> ().SwitchScene (3);
		Engine.Run (2.5f);
		World.Find<UIControl> ().SwitchScene (2);
		Engine.Run (2.5f);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (shown, Appodeal.interstitialsShown);

		// Coming back to the menu from scene 5 is the route that raises the interstitial count by
		// exactly one.
		Engine.LoadScene (5);
		Engine.Frame (1 / 60f);
		shown = Appodeal.interstitialsShown;
		World.Find<UIControl> ().SwitchScene (2);
		Engine.Run (2.5f);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (shown + 1, Appodeal.interstitialsShown);

		// With IsAdFree set, the same route from scene 5 leaves the count where it was.
		PlayerMaker.maker.IsAdFree = true;
		Engine.LoadScene (5);
		Engine.Frame (1 / 60f);
		World.Find<UIControl> ().SwitchScene (2);
		Engine.Run (2.5f);
		Assert.Equal (shown + 1, Appodeal.interstitialsShown);
	}

	[Fact]
	public void GiftsAddCoinsUpToThreeUntilTheNextLevel ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		var menu = World.Find<MenuManager> ();
		int coins = PlayerMaker.maker.MyMoney;
		var label = World.Named<Text> ("MoneyText");
		Assert.Equal (coins.ToString (), label.text);

		// The gift size is measured, not fixed: the rise in MyMoney after 0.3 s is taken as the
		// value of one gift.
		menu.TakeGift ();
		Engine.Run (0.3f);
		int gift = PlayerMaker.maker.MyMoney - coins;
		Assert.True (gift > 0);
		Assert.Equal ((coins + gift).ToString (), label.text);
		Assert.Same (menu.greyGift, menu.vidButton.sprite);
		Assert.True (menu.coinsPS.isPlaying);
		Assert.NotNull (Assert.Single (menu.GetComponent<AudioSource> ().played));
		// After these calls there have been four gifts in all, yet the coins rise by only three
		// gifts and GiftAd_Num stops at 3, so the fourth call pays nothing.
		for (int i = 0; i < 3; i++) menu.TakeGift ();
		Assert.Equal (coins + 3 * gift, PlayerMaker.maker.MyMoney);
		Assert.Equal ((coins + 3 * gift).ToString (), label.text);
		Assert.Equal (3, Advertisements.GlobalAds.GiftAd_Num);

		// Starting map 0 loads scene 4 and resets GiftAd_Num to 0. The coins already earned stay,
		// as the relaunch below confirms.
		World.Find<CharacterSelecter> ().MapActionButton (0);
		Engine.Run (3);
		Assert.Equal (4, Application.loadedLevel);
		Assert.Equal (0, Advertisements.GlobalAds.GiftAd_Num);

		World.Launch (saves);
		World.ToMenu ();
		Assert.Equal (coins + 3 * gift, PlayerMaker.maker.MyMoney);
	}

	[Fact]
	public void DoublerTurnsOnAfterItsVideoAndTheResultsClearIt ()
	{
		World.Fresh ();
		World.ToMenu ();
		var menu = World.Find<MenuManager> ();
		int coins = PlayerMaker.maker.MyMoney;
		menu.ActivateCoinDoubler ();
		// Turning the doubler on pays no coins. It only sets the flag and shows the check mark and
		// the confirm panel.
		Assert.True (Advertisements.GlobalAds.progress.CoinDoubler);
		Assert.True (menu.checkMark.activeSelf && menu.DoublerConfirm.activeSelf);
		Assert.Equal (coins, PlayerMaker.maker.MyMoney);

		// Loading scene 5 and running one frame clears the doubler flag.
		Engine.LoadScene (5);
		Engine.Frame (1 / 60f);
		Assert.False (Advertisements.GlobalAds.progress.CoinDoubler);
	}

	[Fact]
	public void ResultsVideoRewardsNothing ()
	{
		World.Fresh ();
		World.ToMenu ();
		int coins = PlayerMaker.maker.MyMoney;
		// Calling the rewarded video from the menu neither pays coins nor counts toward the gift
		// limit.
		Advertisements.GlobalAds.ShowAvailableRewardedVideo ();
		Assert.Equal (coins, PlayerMaker.maker.MyMoney);
		Assert.Equal (0, Advertisements.GlobalAds.GiftAd_Num);
	}

	[Fact]
	public void LoadingScreenShowsTipSliderAndSplashThenLoads ()
	{
		World.Fresh ();
		World.ToMenu ();
		var loading = World.Find<UIControl> ();
		loading.SwitchScene (3);
		// At 0.3 s the tip shown is one of the tips array and the splash is still hidden. By 1.5 s
		// the splash and a slider above zero show while scene 2 is still loaded, and scene 3
		// arrives within one more second.
		Engine.Run (0.3f);
		Assert.Contains (loading.tipText.text, loading.tips);
		Assert.False (loading.splash.gameObject.activeSelf);
		Engine.Run (1.2f);
		Assert.True (loading.splash.gameObject.activeSelf);
		Assert.True (loading.loadSlider.gameObject.activeSelf && loading.loadSlider.value > 0);
		Assert.Equal (2, Application.loadedLevel);
		Engine.Run (1);
		Assert.Equal (3, Application.loadedLevel);

		// SwitchSceneNoLoading loads on the very next frame with no loading screen or delay.
		World.Find<UIControl> ().SwitchSceneNoLoading (2);
		Engine.Frame (1 / 60f);
		Assert.Equal (2, Application.loadedLevel);
		Engine.Frame (1 / 60f);
		World.Find<UIControl> ().SetTimeScale (0.5f);
		Assert.Equal (0.5f, Time.timeScale);
		new GameObject ("Switch").AddComponent<SceneSwitch> ().SwitchScene (5);
		Engine.Frame (1 / 60f);
		Assert.Equal (5, Application.loadedLevel);
		Engine.Frame (1 / 60f);
		// ReplayScene reads gameScene from the object tagged Progress, so setting that field to 6
		// decides which scene is reloaded.
		GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ().gameScene = 6;
		World.Find<UIControl> ().ReplayScene ();
		Engine.Run (2.5f);
		Assert.Equal (6, Application.loadedLevel);
	}
}
