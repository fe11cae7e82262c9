// Stand-in for the Unity engine (not the engine itself), and no physics engine: bodies move by their
// velocity without gravity, colliders count as spheres, and agents walk straight to their goal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void MovePosition (Vector3 p) => transform.position = p;

		/// <summary>
		/// Mass plays no part in this stub; in Unity, Force and Impulse are divided by the body's
		/// mass.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += force * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);

		public void AddTorque (Vector3 torque, ForceMode mode = ForceMode.Force) =>
			angularVelocity += torque * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);

		/// <summary>A push away from the point, less with distance and none at the radius; upwards lowers the point.</summary>
		public void AddExplosionForce (float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			float d = Vector3.Distance (position, explosionPosition);
			if (d < radius)
				AddForce ((position - from).normalized * force * (1 - d / radius), mode);
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual float extent => 0.5f;
		internal float reach { get { Vector3 s = transform.lossyScale; return extent * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z))); } }
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody> () is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float extent => radius;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		internal override float extent => radius;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float extent => Math.Max (size.x, Math.Max (size.y, size.z)) / 2;
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)> ();

		/// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
		public static void IgnoreLayerCollision (int layer1, int layer2)
		{
			ignored.Add ((layer1, layer2));
			ignored.Add ((layer2, layer1));
		}

		static List<Collider> Colliders () =>
			Engine.Live ().SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).ToList ();

		/// <summary>
		/// One fixed step: bodies move, then overlapping pairs with at least one body, other than two
		/// colliders of one body, get enter, stay and exit messages.
		/// </summary>
		internal static void Step (float dt)
		{
			foreach (Rigidbody r in Engine.Live ().SelectMany (g => g.components.OfType<Rigidbody> ()).ToList ())
				if (!r.isKinematic) r.position += r.velocity * dt;

			List<Collider> all = Colliders ();
			var bodies = all.ConvertAll (c => c.body);
			var centres = all.ConvertAll (c => c.transform.position);
			var reaches = all.ConvertAll (c => c.reach);
			var layers = all.ConvertAll (c => c.gameObject.layer);
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && !ignored.Contains ((layers[i], layers[j])) && Vector3.Distance (centres[i], centres[j]) < reaches[i] + reaches[j])
						now.Add ((all[i], all[j]));
			foreach (var (a, b) in contacts.Where (p => !now.Contains (p)).ToList ())
				if (a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Message (a, b, "Exit");
			foreach (var (a, b) in now.ToList ())
				if (a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					Message (a, b, contacts.Contains ((a, b)) ? "Stay" : "Enter");
			contacts.Clear ();
			contacts.UnionWith (now);
		}

		static void Message (Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger) {
				Engine.Send (a.gameObject, "OnTrigger" + phase, b);
				Engine.Send (b.gameObject, "OnTrigger" + phase, a);
			} else if (phase != "Stay") {
				var point = new[] { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } };
				Engine.Send (a.gameObject, "OnCollision" + phase, new Collision { collider = b, contacts = point });
				Engine.Send (b.gameObject, "OnCollision" + phase, new Collision { collider = a, contacts = point });
			}
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			Colliders ().Where (c => Vector3.Distance (c.transform.position, position) < radius + c.reach).ToArray ();

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			float best = maxDistance;
			foreach (Collider c in Colliders ()) {
				Vector3 o = ray.origin - c.transform.position;
				float b = Vector3.Dot (o, ray.direction), q = o.sqrMagnitude - c.reach * c.reach, disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt (disc);
				// A ray starting inside a collider hits it at the origin in this stub, while
				// Unity's raycasts do not report colliders that contain their origin.
				if (t < 0) t = q < 0 ? 0 : float.MaxValue;
				if (t <= best) {
					best = t;
					hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.Live ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);

		public Ray ScreenPointToRay (Vector3 pos)
		{
			float tan = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			var dir = new Vector3 ((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
			return new Ray (transform.position, transform.rotation * dir);
		}
	}

	/// <summary>Walks straight to its destination, facing the way it goes.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3? destination;

		/// <summary>
		/// Always true in this stub; Unity returns false when the destination cannot be requested.
		/// </summary>
		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}

		internal void Move (float dt)
		{
			if (!destination.HasValue) return;
			Vector3 way = destination.Value - transform.position;
			way.y = 0;
			if (way.magnitude > 0.01f) transform.rotation = Quaternion.LookRotation (way);
			transform.position = Vector3.MoveTowards (transform.position, destination.Value, speed * dt);
		}
	}
}
