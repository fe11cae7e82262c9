// Stand-in for the Unity engine (not the engine itself): the built-in components as plain data that
// the host can read back. Nothing is drawn or heard; physics and navigation are in Physics.cs.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftHand }

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }
	public class RuntimeAnimatorController : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public void SetTexture (string propertyName, Texture value) => mainTexture = value;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }
		bool paused;
		/// <summary>Every clip played, for the host to read.</summary>
		public readonly List<AudioClip> played = new List<AudioClip> ();

		/// <summary>
		/// isPlaying stays true until Stop or Pause, because no clip ever ends in this stub, unlike
		/// Unity, where it turns false once the clip finishes.
		/// </summary>
		public void Play () { isPlaying = true; played.Add (clip); }
		public void PlayOneShot (AudioClip c) => played.Add (c);
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the volume of the shot by it.
		/// </summary>
		public void PlayOneShot (AudioClip c, float volumeScale) => played.Add (c);
		public void Stop () => isPlaying = false;
		public void Pause () { paused = isPlaying; isPlaying = false; }
		public void UnPause () { isPlaying |= paused; paused = false; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3> ();

		public void SetBool (string name, bool value) => parameters[name] = value;
		public void SetTrigger (string name) => parameters[name] = true;
		public void ResetTrigger (string name) => parameters[name] = false;
		public void SetInteger (string name, int value) => parameters[name] = value;
		/// <summary>
		/// dampTime and deltaTime are ignored and the value is set at once, unlike Unity, which
		/// damps the parameter toward the value over time.
		/// </summary>
		public void SetFloat (string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
		/// <summary>A bool's or a trigger's state.</summary>
		public bool GetBool (string name) => parameters.TryGetValue (name, out object v) && (bool)v;

		public void SetIKPositionWeight (AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight (AvatarIKGoal goal, float value) { }
		public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[goal] = goalPosition;
		public void SetIKRotation (AvatarIKGoal goal, Quaternion goalRotation) { }
		public Vector3 GetIKPosition (AvatarIKGoal goal) => ikPositions.TryGetValue (goal, out Vector3 v) ? v : Vector3.zero;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public void Play () => isPlaying = true;
	}

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10;
		public LightShadows shadows;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Canvas : Behaviour { }
}
