/*
 * Plays one round without a player, in fixed steps of 1/30 s. Main waits through Until for each
 * scene to load, presses the map button, and then holds fire and aims at the nearest live zombie
 * every frame. At the end it compares the results labels with InGameProgress's counts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would: loads scene 0 and runs frames at a fixed step of game time,
/// as fast as the machine goes. It plays one round as a player would and prints what the screens show.
/// </summary>
static class Program
{
	/// <summary>
	/// Step is the length of one frame. FireSeconds is how long into the level the fire button
	/// stays held.
	/// </summary>
	const float Step = 1 / 30f, FireSeconds = 10;

	/// <summary>
	/// Returns 0 when the results match the round. Otherwise Fail prints why and returns 1.
	/// </summary>
	static int Main (string[] args)
	{
		// Saves go to the folder named by the first argument, or else to a new temporary folder.
		string saves = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory ("zombie-shooter-").FullName;
		Engine.Reset (saves);
		// A fixed seed, so the random draws repeat from run to run.
		UnityEngine.Random.InitState (7);
		Engine.sceneBuilder = n => {
			Console.WriteLine ("-- scene " + n + " --");
			Scenes.Build (n);
		};
		Engine.LoadScene (0);
		// Waits up to 10 seconds of game time (300 frames) for build index 2, the menu.
		if (!Until (() => Application.loadedLevel == 2, 10)) return Fail ("the menu did not come up");
		Engine.Frame (Step);
		Console.WriteLine ("menu: coins " + Text ("MoneyText") + ", hero " + Text ("NameText"));

		// Clicks the map button of the only selecter. The check below then expects index 4, the
		// level.
		UnityEngine.Object.FindObjectsOfType<CharacterSelecter> ()[0].MapActionButton (0);
		if (!Until (() => Application.loadedLevel == 4, 10)) return Fail ("the level did not load");
		Engine.Frame (Step);

		var fire = GameObject.FindGameObjectWithTag ("FireJ").GetComponent<FireTouch> ();
		var player = GameObject.FindGameObjectWithTag ("Player").transform;
		string hud = "";
		fire.OnPointerDown (new PointerEventData ());
		// Ends when the level leaves index 4, or after 300 seconds (9000 frames).
		for (float t = 0; Application.loadedLevel == 4 && t < 300; t += Step) {
			if (fire.touched && Time.timeSinceLevelLoad > FireSeconds) {
				fire.OnPointerUp (new PointerEventData ());
				Console.WriteLine ("(fire button released)");
			}
			// Only a zombie that is not dead counts. Its x and z offset from the player feeds the
			// right stick. With no target the axes keep their last values.
			var target = UnityEngine.Object.FindObjectsOfType<RagZomControl> ().Where (z => !z.isDead)
				.OrderBy (z => Vector3.Distance (z.transform.position, player.position)).FirstOrDefault ();
			if (target != null) {
				Vector3 aim = target.transform.position - player.position;
				Input.axes["HorizontalR"] = aim.x;
				Input.axes["VerticalR"] = aim.z;
			}
			string now = Text ("Wave") + " | kills " + Text ("Kills") + " | remaining " + Text ("Remaining") + " | coins " + Text ("CoinCounter") + " | " + Text ("HealthText");
			// Prints the HUD only when one of its labels has changed.
			if (now != hud) Console.WriteLine (hud = now);
			Engine.Frame (Step);
		}
		if (Application.loadedLevel != 5) return Fail ("the results did not come up");

		var progress = GameObject.FindGameObjectWithTag ("Progress").GetComponent<InGameProgress> ();
		var popIn = GameObject.Find ("ResultsUI").GetComponent<Animator> ();
		if (!Until (() => popIn.GetBool ("PopIn"), 120)) return Fail ("the results did not count up");
		Console.WriteLine ("results: kills " + Text ("Kills") + ", coins " + Text ("Coins") + ", waves " + Text ("Waves"));
		Console.WriteLine ("level:   kills " + progress.zomsKilled + ", coins " + progress.coinsCollected + ", waves " + progress.wavesSurvived);
		bool same = Text ("Kills") == progress.zomsKilled.ToString () && Text ("Coins") == progress.coinsCollected.ToString ()
			&& Text ("Waves") == progress.wavesSurvived.ToString ();
		// A round with no kills also fails, even when the labels match.
		if (progress.zomsKilled == 0 || !same) return Fail ("the results do not match the round");
		return 0;
	}

	static string Text (string name) => GameObject.Find (name)?.GetComponent<Text> ().text;

	static bool Until (Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += Step) {
			if (done ()) return true;
			Engine.Frame (Step);
		}
		// One last check, so a condition met on the final frame still passes.
		return done ();
	}

	static int Fail (string why)
	{
		Console.WriteLine ("FAILED: " + why);
		return 1;
	}
}
