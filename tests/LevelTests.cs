/*
 * Plays whole levels: the wave level 4, the endless level 6, the results scene 5 and the menu
 * scene 2, each advanced with Engine.Frame, Engine.Run or World.Until. Zombies are killed by
 * calling TakeDamage directly rather than by shooting. The tests then check HUD texts, saved
 * PlayerPrefs records, ad counts, pause state and the camera cycle.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The wave level, the endless level, death and results, pause and cameras.</summary>
public class LevelTests
{
	static string Hud (string name) => World.Named<Text> (name).text;

	static void Kill (RagZomControl zombie) => zombie.TakeDamage (1000, zombie.transform.position, 10, 1, true);

	[Fact]
	public void WaveLevelSpawnsTheSelectedHeroAndRunsLargerWaves ()
	{
		World.Fresh ();
		World.ToMenu ();
		PlayerMaker.maker.currentWeapon = 5;
		World.Find<CharacterSelecter> ().MapActionButton (0);
		Assert.True (World.Until (() => Application.loadedLevel == 4, 3));
		var logic = World.Find<GameLogic> ();
		// Cut to 3 before the first frame, so wave 1 shows 3 remaining and exactly three zombies
		// appear.
		logic.waveLength = 3;
		Engine.Frame (1 / 60f);

		var hero = World.Hero;
		Assert.Contains (hero.transform.position.x, new[] { 0f, 1f, -1f });
		Assert.Equal ("ak47(Clone)", hero.hand.GetChild (0).name);
		Assert.Same (PlayerMaker.maker.mid, hero.GetComponent<Animator> ().runtimeAnimatorController);
		Assert.Equal ("WAVE 1", Hud ("Wave"));
		Assert.Equal ("3", Hud ("Remaining"));
		Assert.True (!logic.nightFx.activeSelf || logic.rainPs.activeSelf);

		Engine.Run (2);
		RagZomControl[] wave = World.Zombies;
		Assert.Equal (3, wave.Length);
		Assert.All (wave, z => Assert.Contains (z.name, new[] { "Beard(Clone)", "Simple(Clone)", "Citizen(Clone)" }));
		wave[0].TakeDamage (50, Vector3.zero, 10, 1, true);
		Assert.False (wave[0].isDead);
		foreach (RagZomControl z in wave) Kill (z);
		Assert.Equal ("3", Hud ("Kills"));
		Assert.Equal ("0", Hud ("Remaining"));

		// Wave 2 must begin within 6 s of the last kill; one frame later time runs at 0.4, and the
		// new waveLength, between 4 and 8, is shown.
		Assert.True (World.Until (() => Hud ("Wave") == "WAVE 2", 6));
		Assert.Contains (logic.GetComponent<AudioSource> ().played, c => c != null);
		Engine.Frame (1 / 60f);
		Assert.Equal (0.4f, Time.timeScale);
		Assert.Equal (logic.waveLength.ToString (), Hud ("Remaining"));
		Assert.InRange (logic.waveLength, 4, 8);
		Assert.True (logic.coinChest.activeSelf);
		Assert.All (Enumerable.Range (0, 2000).Select (i => ZombiePlan.zPlan.Wave2 ()), Assert.NotNull);
	}

	[Fact]
	public void EndlessLevelSpawnsOnItsTimerAtHalfHealthAndKeepsRecords ()
	{
		World.Fresh ();
		var logic = World.ToLevel (6);
		World.Hero.health = 1e6f;
		// Drops are random; with no shield to pick up, the hero's last hurt always lands.
		MyObjectPool.myPool.pooledShield.Clear ();
		// Frames of 0.05 s run until 65 s of level time, which the timer shows as 01:05.
		while (Time.timeSinceLevelLoad < 65)
			Engine.Frame (0.05f);
		Assert.Equal ("01:05", Hud ("Timer"));
		Assert.False (logic.waveText.gameObject.activeSelf);
		Assert.InRange (World.Zombies.Length, 2, logic.maxEndless);

		RagZomControl zombie = World.Zombies[0];
		// Here 50 damage kills a fresh zombie, while the wave-level zombie above survived the same
		// hit.
		zombie.TakeDamage (50, Vector3.zero, 10, 1, true);
		Assert.True (zombie.isDead);
		Kill (World.Zombies[0]);
		// 10 health and a 20-point hit kill the hero; the records go to the endless keys, so the
		// wave record highestKills stays 0.
		World.Hero.health = 10;
		World.Hero.TakeDamage (20, false);
		Assert.True (logic.killCount >= 2);
		Assert.Equal (logic.killCount, PlayerPrefs.GetInt ("highestKills_T"));
		Assert.Equal (65, PlayerPrefs.GetInt ("maxTime"));
		Assert.Equal (0, PlayerPrefs.GetInt ("highestKills"));

		Assert.True (World.Until (() => Application.loadedLevel == 5, 20));
		Engine.Frame (1 / 60f);
		Assert.True (World.Named<Text> ("Time").gameObject.activeInHierarchy);
		Assert.Equal ("01:05", Hud ("Time"));
		Assert.False (World.Find<Counter> ().waveText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void DeathSavesTheRoundAndTheResultsCountUpToIt ()
	{
		string saves = World.Fresh ();
		var logic = World.ToLevel (4);
		Engine.Run (3.2f);
		foreach (RagZomControl z in World.Zombies.Take (10)) Kill (z);
		logic.collectedCoins = 5;
		PlayerMaker.maker.MyMoney = 321;
		World.Hero.TakeDamage (150, false);
		Assert.Equal (10, PlayerPrefs.GetInt ("highestKills"));
		Assert.Equal (10, PlayerPrefs.GetInt ("totalKills"));
		Assert.Equal (1, PlayerPrefs.GetInt ("totalWaves"));

		Assert.True (World.Until (() => Application.loadedLevel == 5, 20));
		var popIn = World.Named<Animator> ("ResultsUI");
		var cam = Camera.main.transform;
		Vector3 rest = cam.position;
		bool shook = false;
		// shook is or-ed on every check, so the wait ends once the camera has moved at any check
		// so far and PopIn is set.
		Assert.True (World.Until (() => (shook |= cam.position != rest) && popIn.GetBool ("PopIn"), 30));
		Assert.Equal ("10", Hud ("Kills"));
		Assert.Equal ("5", Hud ("Coins"));
		Assert.Equal ("1", Hud ("Waves"));
		Assert.NotEmpty (Object.FindObjectsOfType<Rigidbody> ().Where (r => r.name == "FlyingCoin(Clone)"));
		Assert.NotEmpty (Object.FindObjectsOfType<Rigidbody> ().Where (r => r.name == "Hips"));

		// Relaunching from the same folder must bring back the 321 coins set before death, with no
		// save call in this test.
		World.Launch (saves);
		World.ToMenu ();
		Assert.Equal (321, PlayerMaker.maker.MyMoney);
	}

	/// <summary>
	/// Rows read: endless, seconds, waves, ad-free, then the expected interstitials and videos,
	/// e.g. 2 waves gives one interstitial, 5 waves one video, and ad-free none.
	/// </summary>
	[Theory]
	[InlineData (true, 90, 1, false, 0, 1)]
	[InlineData (false, 0, 2, false, 1, 0)]
	[InlineData (false, 0, 5, false, 0, 1)]
	[InlineData (false, 0, 1, true, 0, 0)]
	public void ResultsShowTheAdThatCountersRulePicks (bool endless, int seconds, int waves, bool adFree, int interstitials, int videos)
	{
		World.Fresh ();
		World.ToMenu ();
		var progress = Advertisements.GlobalAds.progress;
		progress.wasEndless = endless;
		progress.endlessTime = seconds;
		progress.wavesSurvived = waves;
		PlayerMaker.maker.IsAdFree = adFree;
		int shown = Appodeal.interstitialsShown, played = Appodeal.rewardedVideosShown;
		Engine.LoadScene (5);
		Engine.Frame (1 / 60f);
		Assert.Equal (interstitials, Appodeal.interstitialsShown - shown);
		Assert.Equal (videos, Appodeal.rewardedVideosShown - played);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndTheCamerasCycle ()
	{
		World.Fresh ();
		var logic = World.ToLevel (4);
		var menu = World.Find<PMenu> ();
		var blur = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized> ();
		logic.musicPlayer.Play ();
		Engine.Run (1);
		// Escape lasts exactly one frame, since Input clears keysDown at the end of each frame.
		Input.keysDown.Add (KeyCode.Escape);
		Engine.Frame (1 / 60f);
		menu.Pause ();
		Assert.True (logic.isPaused && !logic.hudCanvas.activeSelf && blur.enabled);
		Assert.Equal (0, Time.timeScale);
		Assert.False (logic.musicPlayer.isPlaying);
		Vector3 zombie = World.Zombies[0].transform.position;
		Engine.Run (0.25f);
		Assert.Equal (-90, menu.GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.Equal (zombie, World.Zombies[0].transform.position);

		logic.UnPause ();
		menu.UnPause ();
		Engine.Run (0.25f);
		Assert.True (!blur.enabled && logic.hudCanvas.activeSelf && logic.musicPlayer.isPlaying);
		Assert.Equal (90, menu.GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.NotEqual (zombie, World.Zombies[0].transform.position);

		// After i calls exactly camera i % 3 is on: 1 gives cams[1], 2 gives cams[2], 3 gives
		// cams[0].
		for (int i = 1; i <= 3; i++) {
			logic.ChangeCam ();
			Assert.Equal (new[] { i % 3 == 0, i % 3 == 1, i % 3 == 2 }, logic.cams.Select (c => c.enabled));
		}
		// Restart must reload level 4 within one frame with a new GameLogic, and Back, pressed
		// while paused, must reach scene 2 with timeScale back at 1.
		World.Hero.Restart ();
		Engine.Frame (1 / 60f);
		Assert.Equal (4, Application.loadedLevel);
		Assert.NotSame (logic, World.Find<GameLogic> ());
		Engine.Frame (1 / 60f);
		World.Find<GameLogic> ().Pause ();
		World.Named<Button> ("Back").onClick.Invoke ();
		Engine.Frame (1 / 60f);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (1, Time.timeScale);
		var main = World.Find<MenuManager> ();
		main.TakeGift ();
		Engine.Run (0.3f);
		Assert.True (main.coinsPS.isPlaying);
	}
}
