// Stand-in for the Unity engine (not the engine itself): objects, components, the transform
// hierarchy and MonoBehaviour's timers and coroutines. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu (string name) { } }

	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool IsNull (Object o) => ReferenceEquals (o, null) || o.destroyed;
		public static bool operator == (Object a, Object b) => IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object u && this == u;
		public override int GetHashCode () => base.GetHashCode ();

		public static Object Instantiate (Object original) => Engine.Clone (original, null, null);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Engine.Clone (original, position, rotation);
		/// <summary>
		/// The root of the target's hierarchy is kept even when the target is a child, unlike
		/// Unity, which ignores DontDestroyOnLoad on a child object and only logs a warning.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) => Engine.Root (target).keep = true;

		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.Live ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, prefab, keep;
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => Engine.SetActive (this, value);

		public T AddComponent<T> () where T : Component, new() => (T)Engine.AddComponent (this, new T ());
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => transform.GetComponentInChildren<T> ();

		/// <summary>
		/// The name is matched whole against every live object, unlike Unity, where a name
		/// containing '/' is read as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) => Engine.Live ().FirstOrDefault (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.Live ().FirstOrDefault (g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponents<T> () => gameObject.components.OfType<T> ().ToArray ();
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> () => gameObject.activeInHierarchy ? Tree (transform).SelectMany (t => t.gameObject.components.OfType<T> ()).ToArray () : new T[0];

		static IEnumerable<Transform> Tree (Transform t) =>
			new[] { t }.Concat (t.children.Where (c => c.gameObject.active).ToList ().SelectMany (Tree));
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentT?.children.Remove (this);
				parentT = value;
				value?.children.Add (this);
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
				position = p;
			}
		}

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale);

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale (parentT.lossyScale, localPosition);
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse (parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
				localPosition = new Vector3 (l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform GetChild (int i) => children[i];
		public Transform FindChild (string n) => children.FirstOrDefault (c => c.name == n);

		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);
		public void Rotate (float x, float y, float z) => Rotate (new Vector3 (x, y, z));
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation (worldPosition - position, worldUp);
		public Vector3 InverseTransformDirection (Vector3 direction) => Quaternion.Inverse (rotation) * direction;
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get => on; set => Engine.SetEnabled (this, value); }
	}

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) => Engine.AddInvoke (this, methodName, time, -1);
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Engine.AddInvoke (this, methodName, time, repeatRate);
		public void CancelInvoke () => Engine.invokes.RemoveAll (i => i.target == this);
		public void CancelInvoke (string methodName) => Engine.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		public bool IsInvoking (string methodName) => Engine.invokes.Any (i => i.target == this && i.method == methodName);

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				Engine.coroutines.Add ((this, routine));
			return new Coroutine ();
		}
	}
}
