/*
 * Saves coins, SaveExtra, SaveAdFree, Shake and Music, then relaunches from the same save folder
 * at scene 0. Scene 1 must follow between 2.9 s and 3.1 s and the menu scene 2 by 4.2 s, with
 * every saved value read back.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchLoadsSavesAndSettingsAndReachesTheMenu ()
	{
		string saves = World.Fresh ();
		World.ToMenu ();
		PlayerMaker.maker.MyMoney = 345;
		PlayerMaker.maker.SaveCoins ();
		PlayerMaker.maker.SaveExtra ();
		PlayerMaker.maker.SaveAdFree ();
		PlayerPrefs.SetInt ("Shake", 1);
		PlayerPrefs.SetInt ("Music", 0);

		World.Launch (saves);
		Engine.LoadScene (0);
		Engine.Run (2.9f);
		Assert.Equal (0, Application.loadedLevel);
		Engine.Run (0.2f);
		Assert.Equal (1, Application.loadedLevel);
		Engine.Run (1.1f);

		Assert.Equal (2, Application.loadedLevel);
		Assert.NotNull (GameObject.Find ("PlayerMaker"));
		Assert.Equal (345, PlayerMaker.maker.MyMoney);
		Assert.True (PlayerMaker.maker.IsAdFree);
		Assert.False (PlayerMaker.maker.showRateOption);
		var progress = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
		Assert.True (progress.IsShakeOn);
		Assert.False (progress.IsMusicOn);
		// Widths are half, three quarters and all of 1920, with height kept at 16:9, e.g. 1440 ×
		// 810.
		Assert.Equal (new[] { 960f, 1440f, 1920f }, System.Array.ConvertAll (progress.allres, r => r.x));
		Assert.Equal (810f, progress.allres[1].y);
	}
}
