// Stand-in for the Unity engine (not the engine itself): the frame loop that a host program drives,
// the script lifecycle called by reflection as the engine does, scene loading and instantiation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the stand-in: it sets the scene builder, makes prefabs and runs frames.
	/// </summary>
	public static class Engine
	{
		internal class Timer { public MonoBehaviour target; public string method; public float due, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Timer> invokes = new List<Timer> ();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool building;
		static int pendingLoad = -1;
		static float fixedClock, loadWait;
		/// <summary>Real seconds that an asynchronous scene load takes.</summary>
		internal const float AsyncLoadSeconds = 2;
		internal static AsyncOperation pendingOperation;

		/// <summary>Builds the objects of scene n; called when scene n loads.</summary>
		public static Action<int> sceneBuilder;

		/// <summary>An empty world with fresh time and input, its saves kept in dataPath.</summary>
		public static void Reset (string dataPath)
		{
			objects.ForEach (Destroy);
			objects.Clear (); invokes.Clear (); coroutines.Clear ();
			pendingLoad = -1; fixedClock = 0; pendingOperation = null;
			Time.Reset ();
			Input.Reset ();
			Physics.contacts.Clear ();
			Application.Reset (dataPath);
		}

		/// <summary>Takes g and its children out of the scene: a prefab gets no lifecycle calls and no Find finds it.</summary>
		public static GameObject Prefab (GameObject g)
		{
			g.prefab = true;
			return g;
		}

		/// <summary>Unloads the scene, builds scene n with the scene builder, then wakes it.</summary>
		public static void LoadScene (int n)
		{
			foreach (GameObject g in objects.Where (g => !Root (g).keep && !InPrefab (g)).ToList ()) {
				Destroy (g);
				objects.Remove (g);
			}
			invokes.RemoveAll (i => i.target.destroyed || i.target.gameObject.destroyed);
			coroutines.RemoveAll (c => c.owner.gameObject.destroyed);
			Application.loadedLevel = n;
			Time.timeSinceLevelLoad = 0;
			Build (() => sceneBuilder?.Invoke (n));
			if (pendingOperation != null) pendingOperation.isDone = true;
			pendingOperation = null;
		}

		/// <summary>Runs build with lifecycle calls held back, then wakes what it made, as a scene load does.</summary>
		public static void Build (Action build)
		{
			building = true;
			try { build (); } finally { building = false; }
			foreach (GameObject g in Live ().ToList ())
				Wake (g);
		}

		/// <summary>One frame of dt seconds of real time.</summary>
		public static void Frame (float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			foreach (MonoBehaviour m in Scripts ().Where (m => !m.started).ToList ())
				if (Runs (m)) { m.started = true; Call (m, "Start"); }

			fixedClock += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// No limit applies to the number of fixed steps that one frame may run, unlike Unity,
			// where Time.maximumDeltaTime caps how much time a single frame feeds into
			// FixedUpdate.
			while (Time.timeScale > 0 && fixedClock >= Time.fixedDeltaTime) {
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour m in Scripts ().ToList ())
					if (m.started && Runs (m)) Call (m, "FixedUpdate");
				Physics.Step (Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour m in Scripts ().ToList ())
				if (m.started && Runs (m)) Call (m, "Update");
			foreach (NavMeshAgent a in Live ().SelectMany (g => g.components.OfType<NavMeshAgent> ()).ToList ())
				if (a.enabled && a.gameObject.activeInHierarchy) a.Move (frameDelta);
			foreach (Animator a in Live ().SelectMany (g => g.components.OfType<Animator> ()).ToList ())
				if (a.enabled && a.gameObject.activeInHierarchy)
					foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour> ())
						if (m.started && Runs (m)) Call (m, "OnAnimatorIK");

			RunInvokes ();
			// Each live coroutine advances exactly once per frame whatever value it yielded,
			// unlike Unity, which waits on yield instructions such as WaitForSeconds before
			// resuming.
			foreach (var c in coroutines.ToList ())
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext ())
					coroutines.Remove (c);

			Input.EndFrame ();
			loadWait -= dt;
			if (pendingLoad >= 0 && loadWait <= 0) {
				int n = pendingLoad;
				pendingLoad = -1;
				LoadScene (n);
			}
		}

		/// <summary>Frames of step seconds until seconds have passed.</summary>
		public static void Run (float seconds, float step = 1 / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += step)
				Frame (step);
		}

		/// <summary>
		/// Only the destroyed flags are set and no OnDisable or OnDestroy is called, unlike a Unity
		/// scene unload, which calls both on the scripts it removes.
		/// </summary>
		static void Destroy (GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach (c => c.destroyed = true);
		}

		internal static void RequestLoad (int n, float wait)
		{
			pendingLoad = n;
			loadWait = wait;
		}

		static void RunInvokes ()
		{
			while (true) {
				Timer next = invokes.Where (i => i.due <= Time.time).OrderBy (i => i.due).FirstOrDefault ();
				if (next == null) return;
				if (next.repeat >= 0) next.due += Math.Max (next.repeat, 1e-4f);
				else invokes.Remove (next);
				MethodInfo m = Method (next.target.GetType (), next.method);
				if (m == null) Debug.Log ("Trying to Invoke method: " + next.target.GetType ().Name + "." + next.method + " couldn't be called.");
				else Call (next.target, next.method);
			}
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float time, float repeat) =>
			invokes.Add (new Timer { target = target, method = method, due = Time.time + time, repeat = repeat });

		internal static IEnumerable<GameObject> Live () => objects.Where (g => !InPrefab (g) && g.activeInHierarchy);

		static IEnumerable<MonoBehaviour> Scripts () => Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ());

		static bool Runs (MonoBehaviour m) => m.on && !m.destroyed && m.gameObject.activeInHierarchy && !InPrefab (m.gameObject);

		internal static GameObject Root (Object o)
		{
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}

		internal static bool InPrefab (GameObject g) => Root (g).prefab;

		static MethodInfo Method (Type t, string name)
		{
			if (!methods.TryGetValue ((t, name), out MethodInfo m)) {
				for (Type x = t; m == null && x != null && x != typeof (MonoBehaviour); x = x.BaseType)
					m = x.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (i => i.Name == name);
				methods[(t, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a script's message method, private or not, if it has one.</summary>
		internal static void Call (MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Method (target.GetType (), name);
			if (m == null) return;
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		/// <summary>Sends a message to every script on g, as collisions and triggers do.</summary>
		internal static void Send (GameObject g, string name, object arg)
		{
			if (g.activeInHierarchy)
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ())
					if (m.awoken) Call (m, name, arg);
		}

		static void Wake (GameObject g)
		{
			if (building || InPrefab (g) || !g.activeInHierarchy) return;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!g.activeInHierarchy) return;
				if (!m.awoken) { m.awoken = true; Call (m, "Awake"); }
				if (m.on && g.activeInHierarchy) Call (m, "OnEnable");
			}
		}

		static IEnumerable<GameObject> ActiveTree (GameObject g) =>
			new[] { g }.Concat (g.transform.children.Where (c => c.gameObject.active).SelectMany (c => ActiveTree (c.gameObject)));

		internal static void SetActive (GameObject g, bool value)
		{
			if (g.active == value) return;
			bool wasLive = g.activeInHierarchy;
			if (value) {
				g.active = true;
				if (g.activeInHierarchy && !building)
					foreach (GameObject x in ActiveTree (g).ToList ())
						Wake (x);
			} else {
				List<GameObject> tree = wasLive ? ActiveTree (g).ToList () : new List<GameObject> ();
				g.active = false;
				if (!building && !InPrefab (g))
					foreach (MonoBehaviour m in tree.SelectMany (x => x.components.OfType<MonoBehaviour> ()).ToList ())
						if (m.awoken && m.on) Call (m, "OnDisable");
			}
		}

		internal static void SetEnabled (Behaviour b, bool value)
		{
			if (b.on == value) return;
			b.on = value;
			if (b is MonoBehaviour m && m.awoken && m.gameObject.activeInHierarchy && !InPrefab (m.gameObject))
				Call (m, value ? "OnEnable" : "OnDisable");
		}

		internal static Component AddComponent (GameObject g, Component c)
		{
			c.gameObject = g;
			g.components.Add (c);
			if (c is MonoBehaviour m && !building && !InPrefab (g) && g.activeInHierarchy) {
				m.awoken = true;
				Call (m, "Awake");
				if (m.on && g.activeInHierarchy) Call (m, "OnEnable");
			}
			return c;
		}

		/// <summary>
		/// Copies original's whole hierarchy with its components; references inside the copy, in arrays
		/// and lists too, point at the copied objects. The copy is woken if it is active.
		/// </summary>
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree (source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList ())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields (c, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			building = wasBuilding;
			foreach (GameObject x in ActiveTree (copy).ToList ())
				Wake (x);
			return map[original];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject (source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) { g.transform.parent = parent; }
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where (c => !(c is Transform))) {
				var n = (Component)Activator.CreateInstance (c.GetType ());
				n.gameObject = g;
				g.components.Add (n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private and non-serialized ones included, unlike
			// Unity's Instantiate, which copies only serialized fields and leaves the rest as the
			// component's constructor and field initializers set them.
			for (Type t = from.GetType (); t != typeof (Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (to, Remap (f.GetValue (from), map));
			if (to is MonoBehaviour m) { m.awoken = false; m.started = false; }
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			switch (value) {
			case Object o:
				return map.TryGetValue (o, out Object n) ? n : o;
			case Array a:
				var array = (Array)a.Clone ();
				for (int i = 0; i < array.Length; i++) array.SetValue (Remap (array.GetValue (i), map), i);
				return array;
			case IList l:
				var list = (IList)Activator.CreateInstance (l.GetType ());
				foreach (object x in l) list.Add (Remap (x, map));
				return list;
			case IDictionary d:
				var dict = (IDictionary)Activator.CreateInstance (d.GetType ());
				// Dictionary entries are copied as they are, with no remapping, while Unity does
				// not serialize dictionaries, so a Unity copy keeps none of the original's
				// entries.
				foreach (DictionaryEntry e in d) dict[e.Key] = e.Value;
				return dict;
			default:
				return value;
			}
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }

		static Time () => Reset ();

		internal static void Reset ()
		{
			deltaTime = time = timeSinceLevelLoad = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}
}
