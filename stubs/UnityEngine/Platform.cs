// Stand-in for the Unity engine (not the engine itself): the application, saved preferences, the
// screen, input as the host sets it for a frame, and render and quality settings. Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
	public enum KeyCode { Escape, Space }
	public enum TouchPhase { Began, Moved }
	public enum LightShadows { None, Hard }

	public static class Application
	{
		public static string persistentDataPath { get; private set; }
		/// <summary>
		/// Always Android in this stub, whatever the host runs on, unlike Unity, which reports the
		/// running platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int loadedLevel { get; internal set; }
		/// <summary>What OpenURL and Quit were last asked for, for the host to read.</summary>
		public static string openedURL { get; private set; }
		public static bool quitCalled { get; private set; }

		internal static void Reset (string dataPath)
		{
			persistentDataPath = dataPath;
			Directory.CreateDirectory (dataPath);
			PlayerPrefs.Load ();
			loadedLevel = 0;
			openedURL = null;
			quitCalled = false;
			Screen.SetResolution (1920, 1080, true);
		}

		public static void LoadLevel (int index) => Engine.RequestLoad (index, 0);

		public static AsyncOperation LoadLevelAsync (int index)
		{
			Engine.RequestLoad (index, Engine.AsyncLoadSeconds);
			return Engine.pendingOperation = new AsyncOperation ();
		}

		/// <summary>
		/// Only recorded: no URL is opened and the application keeps running, unlike Unity.
		/// </summary>
		public static void OpenURL (string url) => openedURL = url;
		public static void Quit () => quitCalled = true;

		/// <summary>There is no renderer: writes a blank greyscale PNG of the screen size times superSize.</summary>
		public static void CaptureScreenshot (string filename, int superSize)
		{
			int w = Screen.width * superSize, h = Screen.height * superSize;
			using FileStream file = File.Create (filename);
			file.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream ();
			header.Write (BigEndian (w)); header.Write (BigEndian (h));
			header.Write (new byte[] { 8, 0, 0, 0, 0 });
			Chunk (file, "IHDR", header.ToArray ());
			var pixels = new MemoryStream ();
			using (var z = new ZLibStream (pixels, CompressionLevel.Fastest, true)) {
				var row = new byte[w + 1];
				for (int y = 0; y < h; y++) z.Write (row);
			}
			Chunk (file, "IDAT", pixels.ToArray ());
			Chunk (file, "IEND", new byte[0]);
		}

		static byte[] BigEndian (uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static byte[] BigEndian (int v) => BigEndian ((uint)v);

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write (BigEndian (data.Length)); s.Write (body); s.Write (BigEndian (~crc));
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath, so values survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		static string FilePath => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load () =>
			values = File.Exists (FilePath) ? File.ReadAllLines (FilePath).Select (l => l.Split ('\t'))
				.ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value)
		{
			values[key] = value;
			// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory
			// until PlayerPrefs.Save or a normal quit.
			File.WriteAllLines (FilePath, values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>
		/// Fixed at 1920 by 1080 and unchanged by SetResolution, unlike Unity, which gives the
		/// display's own resolution.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
		public static void SetResolution (int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>The host sets the input for the next frame; keys, buttons and touches last that frame, axes until changed.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> (), keysHeld = new HashSet<KeyCode> ();
		public static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
		public static readonly List<Touch> touches = new List<Touch> ();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
		public static bool GetKey (KeyCode key) => keysHeld.Contains (key) || keysDown.Contains (key);
		public static bool GetMouseButtonDown (int button) => mouseDown[button];
		public static bool GetMouseButtonUp (int button) => mouseUp[button];
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches[index];
		public static float GetAxis (string axisName) => axes.TryGetValue (axisName, out float v) ? v : 0;

		internal static void EndFrame ()
		{
			keysDown.Clear ();
			touches.Clear ();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}

		internal static void Reset ()
		{
			EndFrame ();
			keysHeld.Clear ();
			axes.Clear ();
			mousePosition = Vector3.zero;
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class RenderSettings
	{
		public static Rendering.AmbientMode ambientMode { get; set; }
		public static Color ambientSkyColor { get; set; }
	}
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox, Flat }
}

namespace UnityEngine.SceneManagement
{
	// MenuManager names this namespace and uses nothing from it.
	public static class SceneManager { }
}
