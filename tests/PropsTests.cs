using UnityEngine;
using Xunit;

/// <summary>The level props (J18), each given the few objects its script looks up.</summary>
public class PropsTests
{
	static T Add<T> (string name, Vector3 position = default, string tag = null, Transform parent = null) where T : Component, new()
	{
		var g = new GameObject (name);
		if (tag != null) g.tag = tag;
		g.transform.parent = parent;
		g.transform.position = position;
		return g.AddComponent<T> ();
	}

	[Fact]
	public void HydrantSpraysWhenShot ()
	{
		World.Fresh ();
		FireHydrant hydrant = null;
		Rigidbody bullet = null;
		Engine.Build (() => {
			hydrant = Add<FireHydrant> ("Hydrant", new Vector3 (0, 0, 3));
			hydrant.gameObject.AddComponent<AudioSource> ();
			hydrant.gameObject.AddComponent<SphereCollider> ();
			Add<ParticleSystem> ("Spray", parent: hydrant.transform);
			bullet = Add<Rigidbody> ("Bullet", tag: "Bullet");
			bullet.gameObject.AddComponent<SphereCollider> ().radius = 0.1f;
			bullet.velocity = new Vector3 (0, 0, 10);
		});
		Engine.Run (0.1f);
		Assert.False (hydrant.GetComponentInChildren<ParticleSystem> ().isPlaying);

		Engine.Run (0.3f);
		Assert.True (hydrant.GetComponentInChildren<ParticleSystem> ().isPlaying);
		Assert.True (hydrant.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void BlenderRunsWhilePressedAndBlastsCoins ()
	{
		World.Fresh ();
		Blender blender = null;
		Rigidbody coin = null;
		Engine.Build (() => {
			Add<Camera> ("Camera", new Vector3 (0, 0, -10), "MainCamera");
			blender = Add<Blender> ("Blender", new Vector3 (3, 0, 0));
			blender.gameObject.AddComponent<AudioSource> ();
			blender.blade = Add<AudioSource> ("Blade", new Vector3 (3, 0, 0)).transform;
			blender.jug = Add<AudioSource> ("Jug", new Vector3 (3, 0, 0)).transform;
			blender.button = Add<AudioSource> ("Button", new Vector3 (3, -1, 0)).transform;
			blender.bulb = Add<SpriteRenderer> ("Bulb");
			Add<ParticleSystem> ("Juice", parent: blender.transform);
			Add<SphereCollider> ("Switch", tag: "Car");
			coin = Add<Rigidbody> ("Coin", new Vector3 (5, 0, 0), "Coin");
			coin.gameObject.AddComponent<SphereCollider> ();
		});
		Engine.Frame (1 / 60f);
		Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Input.mouseDown[0] = true;
		Engine.Frame (1 / 60f);
		Assert.Equal (Color.green, blender.bulb.color);
		Assert.True (blender.GetComponentInChildren<ParticleSystem> ().enableEmission);

		Engine.Run (blender.blastTime + 0.1f);
		Assert.True (coin.velocity.x > 0, "the coin is pushed away from the blade");

		Input.mouseUp[0] = true;
		Engine.Frame (1 / 60f);
		Assert.Equal (Color.red, blender.bulb.color);
	}
}
