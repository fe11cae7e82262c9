/*
 * Works the hero shop, map buttons, weapon shop, settings, stats and store from the menu, then
 * checks that their results survive a relaunch from the same saves folder. Load waits out the
 * loading screen, asserts which scene is loaded and runs one frame so the new scene's objects have
 * started. The last test writes save files of the wrong classes into the saves folder and expects
 * each loader to throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The hero shop, maps, weapon shop, settings and stats, purchases and the saves.</summary>
public class ShopTests
{
	static void Frame () => Engine.Frame (1 / 60f);

	static void Load (int scene)
	{
		Engine.Run (2.5f);
		Assert.Equal (scene, Application.loadedLevel);
		Frame ();
	}

	[Fact]
	public void HeroShopBuysSelectsAndKeepsTheHeroAcrossLaunches ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		var shop = World.Find<CharacterSelecter> ();
		// 250 coins covers the 200-coin hero but no second purchase after it.
		PlayerMaker.maker.MyMoney = 250;
		// Stepping back from index 0 stays at 0. Two steps forward reach hero 2, whose price is
		// shown on the action button.
		shop.ChangeHero (false);
		Assert.Equal (0, shop.currentId);
		shop.ChangeHero (true);
		shop.ChangeHero (true);
		Frame ();
		Assert.True (shop.herores[2].activeSelf && !shop.herores[0].activeSelf);
		Assert.Equal ("Buy 200 Coins", shop.actionText.text);

		// The first press buys hero 2: 250 - 200 = 50, the bag opens and one sound plays. The
		// second press selects it, plays a second, different sound, sets currentPlayer to 2 and
		// clears hero 0's selected flag.
		shop.ActionButton ();
		var hero = shop.herores[2].GetComponent<HeroShopId> ();
		var sounds = shop.GetComponent<AudioSource> ().played;
		Assert.Equal (50, PlayerMaker.maker.MyMoney);
		Assert.Equal ("50", World.Named<Text> ("MoneyText").text);
		Assert.True (hero.bought && !hero.Bag.activeSelf && shop.bagPs.isPlaying);
		Assert.NotNull (Assert.Single (sounds));
		Assert.Equal ("Select", shop.actionText.text);
		shop.ActionButton ();
		Assert.Equal ("Selected", shop.actionText.text);
		Assert.Equal (2, sounds.Distinct ().Count (c => c != null));
		Assert.Equal (2, PlayerMaker.maker.currentPlayer);
		Assert.False (shop.herores[0].GetComponent<HeroShopId> ().selected);

		// Hero 3 costs more than the 50 left, so the buy canvas opens and no coins are taken.
		shop.ChangeHero (true);
		Frame ();
		shop.ActionButton ();
		Assert.True (shop.buyCanvas.activeSelf);
		Assert.Equal (50, PlayerMaker.maker.MyMoney);
		// Thirty steps forward stop at the last hero without wrapping. BackButton then returns to
		// the selected hero 2.
		for (int i = 0; i < 30; i++) shop.ChangeHero (true);
		Assert.Equal (shop.herores.Length - 1, shop.currentId);
		shop.BackButton ();
		Assert.Equal (2, shop.currentId);

		World.Launch (saves);
		World.ToMenu ();
		shop = World.Find<CharacterSelecter> ();
		Assert.Equal (2, shop.currentId);
		Assert.True (shop.herores[2].GetComponent<HeroShopId> ().selected);
		Assert.Equal (50, PlayerMaker.maker.MyMoney);
		shop.MapActionButton (0);
		Load (4);
		// The selected hero 2 is the one spawned in the level.
		Assert.Equal ("girl_1(Clone)", GameObject.FindGameObjectWithTag ("Player").name);
	}

	[Fact]
	public void MapsAreBoughtWhenCoinsAllowAndOwnedOnesLoad ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		var shop = World.Find<CharacterSelecter> ();
		// With 400 coins, map 2 cannot be bought and opens the buy canvas, while map 1 costs 300
		// and leaves 100.
		PlayerMaker.maker.MyMoney = 400;
		shop.MapActionButton (2);
		Assert.True (shop.buyCanvas.activeSelf);
		Assert.False (shop.maps[2].bought);
		shop.MapActionButton (1);
		Assert.Equal (100, PlayerMaker.maker.MyMoney);
		Assert.True (shop.maps[1].bought && !shop.maps[1].tala.activeSelf);

		// With maxTime 70 in PlayerPrefs, map 2 shows as bought on the next launch with no coins
		// spent. Map 1 stays bought and loads scene 6.
		PlayerPrefs.SetInt ("maxTime", 70);
		World.Launch (saves);
		World.ToMenu ();
		shop = World.Find<CharacterSelecter> ();
		Assert.True (shop.maps[1].bought);
		Assert.True (shop.maps[2].bought && !shop.maps[2].tala.activeSelf);
		shop.MapActionButton (1);
		Assert.True (Camera.main.GetComponent<Animator> ().GetBool ("Play"));
		Load (6);
	}

	[Fact]
	public void WeaponShopZoomsBuysSelectsAndArmsTheHero ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		PlayerMaker.maker.MyMoney = 500;
		World.Find<UIControl> ().SwitchScene (3);
		Load (3);
		var shop = Camera.main.GetComponent<WPNCamControl> ();

		// Clicking screen centre picks the gun in view, BlackPistol, which is already selected,
		// and starts the zoom with one sound.
		Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Input.mouseDown[0] = true;
		Frame ();
		var sounds = shop.GetComponent<AudioSource> ().played;
		AudioClip select = Assert.Single (sounds);
		Assert.NotNull (select);
		Assert.Equal ("BlackPistol", shop.weaponName.text);
		Assert.Equal ("Selected", shop.ActionText.text);
		Assert.True (shop.canvasAnim.GetBool ("Zoom"));
		Engine.Run (2);
		// After 2 s of zoom the camera has moved forward past z -5 and its field of view is below
		// 55.
		Assert.True (shop.transform.position.z > -5 && Camera.main.fieldOfView < 55);

		shop.NextGun ();
		Assert.Equal ("Buy 200 Coins", shop.ActionText.text);
		// Buying gun 1 for 200 leaves 300, hides its lock sprite and plays a sound other than the
		// select sound. Pressing again selects it and clears gun 0's selected flag.
		shop.BuyItem ();
		Assert.Equal (300, PlayerMaker.maker.MyMoney);
		Assert.False (shop.gun[1].GetComponentInChildren<SpriteRenderer> ().enabled);
		Assert.True (shop.LockPS.isPlaying);
		Assert.NotNull (sounds[^1]);
		Assert.NotSame (select, sounds[^1]);
		shop.BuyItem ();
		Assert.Equal ("Selected", shop.ActionText.text);
		Assert.False (shop.gun[0].GetComponent<WeaponShopId> ().selected);
		shop.NextGun ();
		// Gun 2 costs more than the 300 left, so the buy canvas opens.
		shop.BuyItem ();
		Assert.True (shop.buyCanvas.activeSelf);
		Assert.Equal (300, PlayerMaker.maker.MyMoney);
		// Three steps back from gun 2 wrap past the first gun to the last one, RocketLauncher.
		for (int i = 0; i < 3; i++) shop.PrevGun ();
		Assert.Equal ("RocketLauncher", shop.weaponName.text);

		// BackButton leaves the zoom with currentWeapon saved as 1. PrevGun while not zoomed
		// leaves the shown name unchanged.
		shop.BackButton ();
		Assert.False (shop.canvasAnim.GetBool ("Zoom"));
		Assert.Equal (1, PlayerMaker.maker.currentWeapon);
		shop.PrevGun ();
		Assert.Equal ("RocketLauncher", shop.weaponName.text);
		// Two more BackButton presses leave the shop for scene 2, where the menu shows weapon 1 on
		// the hero.
		shop.BackButton ();
		shop.BackButton ();
		Load (2);
		Assert.True (World.Find<CharacterSelecter> ().Weapons[1].activeSelf);

		World.Launch (saves);
		World.ToMenu ();
		World.Find<CharacterSelecter> ().MapActionButton (0);
		Load (4);
		Assert.Equal ("heavyPistol(Clone)", GameObject.FindGameObjectWithTag ("RealWPN").name);
		Assert.Equal (300, PlayerMaker.maker.MyMoney);
	}

	[Fact]
	public void SettingsAreSavedAndReadBackAtTheNextLaunch ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		var settings = World.Find<Settings> ();
		settings.SettingToggle (true);
		Assert.True (settings.settingCanvas.gameObject.activeSelf && Appodeal.bannerShown);

		// SetAA turns anti-aliasing on: the button moves to x 21 with onColor and the level
		// becomes 2. The music button at -21 shows music off, shadows are turned off on the menu
		// light and shake is turned on.
		settings.SetAA ();
		Assert.Equal (new Vector2 (21, 0).x, settings.aaButton.rectTransform.anchoredPosition.x);
		Assert.Equal (settings.onColor, settings.aaButton.color);
		Assert.Equal (2, QualitySettings.antiAliasing);
		settings.MusicToggle ();
		Assert.Equal (-21, settings.musicButton.rectTransform.anchoredPosition.x);
		settings.ShadowToggle ();
		Assert.Equal (LightShadows.None, settings.menuLight.shadows);
		settings.ShakeToggle ();
		Assert.Equal (settings.onColor, settings.shakeButton.color);

		// Resolution steps from 1440 to 1920 to 960, then back once to 1920, which is the value
		// restored after the relaunch.
		Assert.Equal ("1440 X 810", settings.resText.text);
		settings.ChangeResolution (true);
		Assert.Equal ("1920 X 1080", settings.resText.text);
		settings.ChangeResolution (true);
		Assert.Equal ("960 X 540", settings.resText.text);
		Assert.Equal (960, Screen.width);
		settings.ChangeResolution (false);
		settings.SettingToggle (false);
		Assert.False (Appodeal.bannerShown);

		World.Launch (saves);
		World.ToMenu ();
		var progress = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
		Assert.True (progress.IsAAOn && !progress.IsMusicOn && !progress.IsShadowOn && progress.IsShakeOn);
		Assert.Equal ("1920 X 1080", World.Find<Settings> ().resText.text);
		Assert.Equal (-21, World.Find<Settings> ().musicButton.rectTransform.anchoredPosition.x);
	}

	[Fact]
	public void StatsShowTheRecordsAndRatingGivesCoinsOnce ()
	{
		string saves = World.Fresh ();
		// Records are put in PlayerPrefs before the menu opens; maxTime 125 seconds is shown as
		// 02:05.
		PlayerPrefs.SetInt ("highestKills", 12);
		PlayerPrefs.SetInt ("totalWaves", 7);
		PlayerPrefs.SetInt ("maxTime", 125);
		World.ToMenu ();
		var settings = World.Find<Settings> ();
		settings.StatsToggle (true);
		Assert.True (settings.statCanvas.gameObject.activeSelf && Appodeal.bannerShown);
		Assert.Equal ("12", settings.maxKills.text);
		Assert.Equal ("7", settings.totalWaves.text);
		Assert.Equal ("02:05", settings.maxTime.text);
		settings.StatsToggle (false);

		int coins = PlayerMaker.maker.MyMoney;
		// Rating pays 80 coins once and hides the rate button, and both results persist after the
		// relaunch.
		settings.OpenPlayStore ();
		Assert.StartsWith ("https://play.google.com/store/apps/details", Application.openedURL);
		Assert.Equal (coins + 80, PlayerMaker.maker.MyMoney);
		Assert.Equal ((coins + 80).ToString (), World.Named<Text> ("MoneyText").text);
		Assert.False (settings.rateButton.activeSelf);

		World.Launch (saves);
		World.ToMenu ();
		Assert.Equal (coins + 80, PlayerMaker.maker.MyMoney);
		Assert.False (World.Find<Settings> ().rateButton.activeSelf);
		// With IsAdFree set, opening the stats panel shows no banner.
		PlayerMaker.maker.IsAdFree = true;
		World.Find<Settings> ().StatsToggle (true);
		Assert.False (Appodeal.bannerShown);
	}

	[Fact]
	public void StoreAnswersUnpaidAndPaysOnlyForATest ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		var iap = World.Find<IAPModel> ();
		int coins = PlayerMaker.maker.MyMoney;
		var log = new StringWriter ();
		TextWriter console = Console.Out;
		// Console output is captured so the purchase log lines can be asserted; the finally block
		// restores it.
		Console.SetOut (log);
		try {
			// Without test payment these purchases fail and change neither the coins nor the
			// ad-free flag.
			iap.Dollar_1_Button ();
			iap.AD_FREE_Button ();
			Assert.Equal (coins, PlayerMaker.maker.MyMoney);
			Assert.False (PlayerMaker.maker.IsAdFree);
			Assert.Contains ("OnPurchaseFailed: FAIL. Product: 'coins_1_dollar'", log.ToString ());

			// With PayForTest on, each coin pack pays and AD_FREE sets IsAdFree. The packs add 400
			// + 1500 + 3300 + 7000 + 18500 = 30700 coins.
			UnityPurchasing.PayForTest (true);
			iap.Dollar_1_Button ();
			iap.Dollar_3_Button ();
			iap.Dollar_5_Button ();
			iap.Dollar_10_Button ();
			iap.Dollar_20_Button ();
			iap.AD_FREE_Button ();
			Purchaser.purchaseMan.RestorePurchases ();
		} finally {
			UnityPurchasing.PayForTest (false);
			Console.SetOut (console);
		}
		Assert.Equal (coins + 400 + 1500 + 3300 + 7000 + 18500, PlayerMaker.maker.MyMoney);
		Assert.True (PlayerMaker.maker.IsAdFree);
		// On this platform RestorePurchases only logs that it is not supported.
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform. Current = Android", log.ToString ());
		iap.UpdateCoins ();
		Assert.Equal (PlayerMaker.maker.MyMoney.ToString (), iap.coinCount.text);

		World.Launch (saves);
		World.ToMenu ();
		Assert.Equal (coins + 30700, PlayerMaker.maker.MyMoney);
		Assert.True (PlayerMaker.maker.IsAdFree);
	}

	[Fact]
	public void EachLoadRefusesAnotherSaveClass ()
	{
		string saves = World.Fresh ();
		// Write serialises an object with BinaryFormatter into the saves folder under the given
		// file name.
		void Write (string file, object data)
		{
			using FileStream f = File.Create (Path.Combine (saves, file));
			new BinaryFormatter ().Serialize (f, data);
		}
		// Each file is given an object of another save class. Adding PlayerMaker,
		// CharacterSelecter or WPNCamControl reads these files, and each must throw a
		// SerializationException.
		Write ("Bank.panda", new HeroData ());
		Write ("HeroData.sam", new CoinBank ());
		Write ("WeaponData.sam", new CurWeapon ());
		Assert.Throws<SerializationException> (() => new GameObject ("Maker").AddComponent<PlayerMaker> ());
		Assert.Throws<SerializationException> (() => new GameObject ("Shop").AddComponent<CharacterSelecter> ());
		Assert.Throws<SerializationException> (() => new GameObject ("Cam").AddComponent<WPNCamControl> ());
	}
}
