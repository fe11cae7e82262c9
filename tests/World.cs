using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the engine stand-in's world as the example does, on a fresh or a given save folder.</summary>
static class World
{
	public static string Fresh () => Launch (Directory.CreateTempSubdirectory ("zombie-test-").FullName);

	/// <summary>An empty world whose saves are those in folder, with the example's scene builders.</summary>
	public static string Launch (string folder)
	{
		Engine.Reset (folder);
		Engine.sceneBuilder = Scenes.Build;
		return folder;
	}

	/// <summary>Boots (scene 1) and waits for the menu, as a launch does after the intro.</summary>
	public static void ToMenu ()
	{
		Engine.LoadScene (1);
		Engine.Run (1.1f);
		Assert.Equal (2, Application.loadedLevel);
		Engine.Frame (1 / 60f);
	}

	/// <summary>Boots, then loads a level scene and runs its first frame.</summary>
	public static GameLogic ToLevel (int scene)
	{
		ToMenu ();
		Engine.LoadScene (scene);
		Engine.Frame (1 / 60f);
		return Find<GameLogic> ();
	}

	public static PlayerScript Hero => GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ();

	public static RagZomControl[] Zombies => Object.FindObjectsOfType<RagZomControl> ().Where (z => !z.isDead).ToArray ();

	/// <summary>Frames until done, for at most seconds.</summary>
	public static bool Until (System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done (); t += 1 / 60f)
			Engine.Frame (1 / 60f);
		return done ();
	}

	public static T Find<T> () where T : Object => Object.FindObjectsOfType<T> ().FirstOrDefault ();

	public static T Named<T> (string name) => GameObject.Find (name).GetComponent<T> ();
}
