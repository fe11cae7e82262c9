/*
 * Builds each level prop in an otherwise empty scene, giving it only the objects its script looks
 * up, then drives it with simulated frames, injected input and physics shots. Obj, Add and Set
 * assemble the scene; Set writes fields by reflection, including private ones. Shot fires a
 * Rigidbody sphere tagged Bullet, which is what the shot props react to here. Most scenes are
 * assembled inside Engine.Build. A few tests load level 4 first so its pool, hero and camera are
 * present.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The level props, each given the few objects its script looks up.</summary>
public class PropsTests
{
	/// <summary>
	/// The tag is set only when one is given, so other objects keep the default tag.
	/// </summary>
	static GameObject Obj (string name, Vector3 position = default, string tag = null, Transform parent = null)
	{
		var g = new GameObject (name);
		if (tag != null) g.tag = tag;
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	static T Add<T> (string name, Vector3 position = default, string tag = null, Transform parent = null) where T : Component, new() =>
		Obj (name, position, tag, parent).AddComponent<T> ();

	/// <summary>
	/// Finds a public or non-public instance field by name. A misspelt name makes GetField return
	/// null, and the SetValue call then throws a NullReferenceException.
	/// </summary>
	static void Set (object target, string field, object value) =>
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue (target, value);

	/// <summary>
	/// The bullet has a 0.1-radius sphere collider and starts with the given velocity, with no
	/// further push.
	/// </summary>
	static Rigidbody Shot (Vector3 from, Vector3 velocity)
	{
		var bullet = Add<Rigidbody> ("Bullet", from, "Bullet");
		bullet.gameObject.AddComponent<SphereCollider> ().radius = 0.1f;
		bullet.velocity = velocity;
		return bullet;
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
			bullet = Shot (Vector3.zero, new Vector3 (0, 0, 10));
		});
		// Moving at 10 units per second from the origin, the bullet reaches the hydrant 3 units
		// away at about 0.3 s. At 0.1 s the spray is still off; by 0.4 s it plays along with the
		// sound.
		Engine.Run (0.1f);
		Assert.False (hydrant.GetComponentInChildren<ParticleSystem> ().isPlaying);

		Engine.Run (0.3f);
		Assert.True (hydrant.GetComponentInChildren<ParticleSystem> ().isPlaying);
		Assert.True (hydrant.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void BlenderRunsWhilePressedAndBlastsTheLevelsCoins ()
	{
		World.Fresh ();
		var logic = World.ToLevel (4);
		Blender blender = null;
		// The coin is dropped 2 units to the blender's right, so after a blast its x velocity must
		// be positive.
		var at = new Vector3 (20, -9.127f, 0);
		Engine.Build (() => {
			blender = Add<Blender> ("Blender", at);
			blender.gameObject.AddComponent<AudioSource> ();
			blender.blade = Obj ("Blade", at).transform;
			blender.jug = Obj ("Jug", at).transform;
			blender.button = Obj ("Button", at).transform;
			blender.bulb = Add<SpriteRenderer> ("Bulb");
			Add<ParticleSystem> ("Juice", parent: blender.transform);
			Transform eye = Camera.main.transform;
			// A collider tagged Car, placed one unit in front of the camera, is what the click at
			// screen centre hits as the switch.
			Add<SphereCollider> ("Switch", eye.position + eye.forward, "Car");
		});
		logic.SpawnCoin (at + new Vector3 (2, 0, 0));
		// The spawned coin is picked out by its iniPos x, which equals the drop point.
		var coin = Object.FindObjectsOfType<CoinScript> ().Single (c => c.iniPos.x == at.x + 2).GetComponent<Rigidbody> ();
		// Its collider turns on 1 s after the drop.
		Engine.Run (1);
		// A mouse press at screen centre starts the blender: the bulb turns green and the juice
		// emits while it is held, and the bulb turns red after release.
		Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Input.mouseDown[0] = true;
		Engine.Frame (1 / 60f);
		Assert.Equal (Color.green, blender.bulb.color);
		Assert.True (blender.GetComponentInChildren<ParticleSystem> ().enableEmission);

		// Running blastTime plus 0.1 s leaves room for one blast to happen.
		Engine.Run (blender.blastTime + 0.1f);
		Assert.True (coin.velocity.x > 0, "the coin is pushed away from the blade");

		Input.mouseUp[0] = true;
		Engine.Frame (1 / 60f);
		Assert.Equal (Color.red, blender.bulb.color);
	}

	[Fact]
	public void CarsComeAtTheSpawnPointAndVanishAtTheTrigger ()
	{
		World.Fresh ();
		var cars = new GameObject[3];
		Engine.Build (() => {
			var system = Add<CarSystem> ("CarSystem", new Vector3 (0, 0, -12));
			system.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
			// spawnPos and cars are written through Set, so they can be private fields.
			Set (system, "spawnPos", Obj ("CarSpawn").transform);
			for (int i = 0; i < 3; i++) {
				// Each car starts inactive at a different x. An active car must then be found near
				// the origin, where CarSpawn sits.
				cars[i] = Obj ("Car" + i, new Vector3 (30 * i + 30, 0, 0), "Car");
				cars[i].AddComponent<Rigidbody> ();
				cars[i].AddComponent<SphereCollider> ();
				cars[i].AddComponent<AudioSource> ();
				cars[i].AddComponent<Destructy> ();
				Add<ParticleSystem> ("HitPs", parent: cars[i].transform);
				cars[i].SetActive (false);
			}
			Set (system, "cars", cars);
		});
		// Allows up to 41 s of simulated time for the first car to be activated.
		Assert.True (World.Until (() => cars.Any (c => c.activeSelf), 41));
		GameObject car = cars.First (c => c.activeSelf);
		Assert.True (car.transform.position.magnitude < 0.1f);
		// The shot starts at z 3 and travels toward negative z, so it meets the car at the origin.
		Shot (new Vector3 (0, 0, 3), new Vector3 (0, 0, -20));
		Engine.Run (0.2f);
		Assert.True (car.GetComponentInChildren<ParticleSystem> ().isPlaying);
		Assert.Single (car.GetComponent<AudioSource> ().played);
		Assert.True (World.Until (() => !car.activeSelf, 5));
		// The car disappears between z -12 and -10, near the system's trigger at z -12.
		Assert.InRange (car.transform.position.z, -12, -10);
	}

	[Fact]
	public void CarControlDrivesAndTurnsBackEveryThirteenSeconds ()
	{
		World.Fresh ();
		CarControl car = null;
		Engine.Build (() => {
			car = Add<CarControl> ("Car");
			car.gameObject.AddComponent<Rigidbody> ();
		});
		// The car moves about 20 units per second toward -z. By 13.5 s it has turned to a yaw of
		// 180 degrees, and it then moves about 20 units per second toward +z.
		Engine.Run (1);
		Assert.InRange (car.transform.position.z, -21, -19);
		Engine.Run (12.5f);
		Assert.Equal (180, car.transform.eulerAngles.y, 1);
		float z = car.transform.position.z;
		Engine.Run (1);
		Assert.InRange (car.transform.position.z - z, 19, 21);
	}

	[Fact]
	public void TrainsVanishAtTheEndAndComeBackToTheStart ()
	{
		World.Fresh ();
		GameObject train = null;
		TrainSystem system = null;
		Engine.Build (() => {
			Obj ("End", new Vector3 (0, 0, 10), "Respawn").AddComponent<SphereCollider> ();
			train = Obj ("Train", new Vector3 (0, 0, -5));
			train.AddComponent<Rigidbody> ();
			train.AddComponent<SphereCollider> ();
			train.AddComponent<AudioSource> ();
			train.AddComponent<Destructy> ().IsTrain = true;
			train.GetComponent<Destructy> ().speed = 5;
			system = Add<TrainSystem> ("Trains");
			system.gameObject.AddComponent<AudioSource> ();
			system.train = new[] { train.transform };
		});
		// The train starts at z -5 with speed 5, so it reaches the Respawn end at z 10, 15 units
		// away, in about 3 s. It then returns to its start and the system plays one sound.
		Assert.True (World.Until (() => !train.activeSelf, 4));
		Assert.True (World.Until (() => train.activeSelf, 20));
		Assert.Equal (-5, train.transform.position.z, 1);
		Assert.Single (system.GetComponent<AudioSource> ().played);
	}

	[Fact]
	public void AlarmCarBlinksWhenShotAndStopsTwoSecondsLater ()
	{
		World.Fresh ();
		MapCarCont car = null;
		Engine.Build (() => {
			car = Add<MapCarCont> ("AlarmCar", new Vector3 (0, 0, 3));
			car.gameObject.AddComponent<AudioSource> ();
			car.gameObject.AddComponent<SphereCollider> ();
			Add<Light> ("Left", parent: car.transform).enabled = false;
			Add<Light> ("Right", parent: car.transform).enabled = false;
			Shot (Vector3.zero, new Vector3 (0, 0, 10));
		});
		Engine.Run (0.3f);
		// The first hit turns both lights on and moves the car below y 0.
		Assert.True (car.lights[0].enabled && car.lights[1].enabled);
		Assert.True (car.transform.position.y < 0);
		float intensity = car.lights[0].intensity;
		// A second shot during the alarm changes the light intensity but plays no new sound.
		Shot (new Vector3 (0, 0, 1), new Vector3 (0, 0, 10));
		Engine.Run (0.3f);
		Assert.NotEqual (intensity, car.lights[0].intensity);
		Assert.Single (car.GetComponent<AudioSource> ().played);
		// About 2 s after the first hit, at 2.3 s in all, the lights are off and the car is back
		// at y 0.
		Engine.Run (1.7f);
		Assert.False (car.lights[0].enabled || car.lights[1].enabled);
		Assert.Equal (0, car.transform.position.y, 2);
	}

	[Fact]
	public void TennisMachineFiresItsBallsInTurn ()
	{
		World.Fresh ();
		TennisMachine machine = null;
		Engine.Build (() => {
			machine = Add<TennisMachine> ("Tennis");
			machine.gameObject.AddComponent<AudioSource> ();
			machine.Spawn = Obj ("Spawn", new Vector3 (0, 1, 0)).transform;
			// The balls are parked at y -5.
			machine.ball = Enumerable.Range (0, 3).Select (i => Add<Rigidbody> ("Ball" + i, new Vector3 (i, -5, 0))).ToArray ();
		});
		// One ball is launched each second, starting at 1.05 s, each with velocity (0, 0, 5). The
		// next ball stays at y -5 until its turn. After the third launch the first ball reads y 1,
		// the spawn height.
		for (int i = 0; i < 3; i++) {
			Engine.Run (i == 0 ? 1.05f : 1);
			Assert.Equal (new Vector3 (0, 0, 5), machine.ball[i].velocity);
			Assert.Equal (i + 1 < 3 ? -5 : 1, machine.ball[(i + 1) % 3].transform.position.y, 1);
		}
		Assert.Equal (3, machine.GetComponent<AudioSource> ().played.Count);
	}

	[Fact]
	public void MeteorsFallAndSwitchOffAfterTwoSeconds ()
	{
		World.Fresh ();
		Meteor meteor = null;
		Rigidbody rock = null;
		Engine.Build (() => {
			meteor = Add<Meteor> ("Meteor");
			meteor.gameObject.AddComponent<SpriteRenderer> ().color = Color.black;
			meteor.activeColor = Color.red;
			rock = Add<Rigidbody> ("Rock", new Vector3 (0, 8, 0), parent: meteor.transform);
			rock.transform.rotation = Quaternion.Euler (-90, 0, 0);
		});
		Engine.Run (1);
		// The rock falls from 8 to 4 in the first second while the sprite's red rises above 0.9.
		// Just after 2 s the meteor disables itself.
		Assert.Equal (4, rock.position.y, 1);
		Assert.True (meteor.GetComponent<SpriteRenderer> ().color.r > 0.9f);
		Engine.Run (1.05f);
		Assert.False (meteor.gameObject.activeSelf);

		// Enabling it again restarts the cycle, and a second later the sprite's alpha is high.
		meteor.gameObject.SetActive (true);
		Engine.Run (1);
		Assert.True (meteor.GetComponent<SpriteRenderer> ().color.a > 0.9f);
	}

	[Fact]
	public void FliesWanderWithinAUnitOfHome ()
	{
		World.Fresh ();
		FlyController fly = null;
		Engine.Build (() => {
			fly = Add<FlyController> ("Fly", new Vector3 (2, 3, 4));
			fly.speed = 3;
		});
		Vector3 home = fly.transform.position, last = home;
		bool moved = false;
		// On every frame for 5 s the fly must stay within one unit of where it started, and it
		// must move at least once.
		for (int i = 0; i < 300; i++) {
			Engine.Frame (1 / 60f);
			Assert.True (Vector3.Distance (fly.transform.position, home) <= 1);
			moved |= fly.transform.position != last;
		}
		Assert.True (moved);
	}

	[Fact]
	public void BystanderHidesComesBackAndTalksNearTheHero ()
	{
		World.Fresh ();
		LookAtMe bystander = null;
		Transform hero = null;
		Engine.Build (() => {
			hero = Obj ("Hero", new Vector3 (10, 0, 0), "Player").transform;
			bystander = Add<LookAtMe> ("Bystander");
			bystander.Me = bystander.transform;
			bystander.bubble = Add<SpriteRenderer> ("Bubble", parent: bystander.transform).transform;
			bystander.bubble.localScale = Vector3.zero;
			// The bystander hides on the first frame and returns within 20 s. With the hero 1 unit
			// away on x, after 1 s the bubble has grown to 0.6, the bystander faces a yaw of 90
			// degrees and the bubble shows one of msgs. It hides again within 13 s.
			bystander.msgs = new[] { new Sprite (), new Sprite () };
		});
		Engine.Frame (1 / 60f);
		Assert.False (bystander.gameObject.activeSelf);
		Assert.True (World.Until (() => bystander.gameObject.activeSelf, 20));
		hero.position = new Vector3 (1, 0, 0);
		Engine.Run (1);
		Assert.Equal (0.6f, bystander.bubble.localScale.x, 2);
		Assert.Equal (90, bystander.transform.eulerAngles.y, 0);
		Assert.Contains (bystander.bubble.GetComponent<SpriteRenderer> ().sprite, bystander.msgs);
		Assert.True (World.Until (() => !bystander.gameObject.activeSelf, 13));
	}

	[Fact]
	public void RainbowFollowsItsParentTurnedNinetyDegrees ()
	{
		World.Fresh ();
		NyanRainbow rainbow = null;
		Engine.Build (() => {
			rainbow = Add<NyanRainbow> ("Rainbow");
			rainbow.parent = Obj ("Cat", new Vector3 (1, 2, 3)).transform;
			rainbow.parent.rotation = Quaternion.Euler (0, 30, 0);
		});
		Engine.Frame (1 / 60f);
		Assert.Equal (new Vector3 (1, 2, 3), rainbow.transform.position);
		Vector3 turned = rainbow.transform.rotation * Vector3.up;
		// The rainbow copies its parent's position and yaw and adds a 90-degree turn about x. The
		// test compares where each rotation sends the up vector rather than comparing Euler
		// angles.
		Assert.Equal (Quaternion.Euler (90, 30, 0) * Vector3.up, turned);
	}

	[Fact]
	public void LolWakesAnimatorsNearTheHeroOnly ()
	{
		World.Fresh ();
		Animator zombie = null;
		Engine.Build (() => {
			Obj ("Hero", tag: "Player");
			var trigger = Add<SphereCollider> ("Lol");
			trigger.isTrigger = true;
			trigger.radius = 3;
			trigger.gameObject.AddComponent<lol> ();
			// Only distance from the lol trigger of radius 3 matters: the zombie's animator is off
			// at x 10, on at x 2, and off again back at x 10.
			zombie = Add<Animator> ("Zombie", new Vector3 (10, 0, 0), "Zombie");
			zombie.enabled = false;
			zombie.gameObject.AddComponent<Rigidbody> ();
			zombie.gameObject.AddComponent<CapsuleCollider> ();
		});
		Engine.Run (0.1f);
		Assert.False (zombie.enabled);
		zombie.transform.position = new Vector3 (2, 0, 0);
		Engine.Run (0.1f);
		Assert.True (zombie.enabled);
		zombie.transform.position = new Vector3 (10, 0, 0);
		Engine.Run (0.1f);
		Assert.False (zombie.enabled);
	}

	[Fact]
	public void HeroHoldsTheGunWithTheLeftHandUntilAZombieTouches ()
	{
		World.Fresh ();
		World.ToLevel (4);
		Engine.Frame (1 / 60f);
		var ik = World.Hero.GetComponent<IKHandler> ();
		Transform grip = World.Hero.GetComponentsInChildren<Transform> ().First (t => t.name == "WPNLHandIk");
		// With no zombie near, the left-hand IK goal sits on the WPNLHandIk grip. A touching
		// zombie drops ikWeight to 0, and 2 s after it leaves the weight is above 0.5.
		Assert.Equal (grip.position, World.Hero.GetComponent<Animator> ().GetIKPosition (AvatarIKGoal.LeftHand));
		GameObject zombie = MyObjectPool.myPool.GetBeard ();
		zombie.transform.position = World.Hero.transform.position;
		zombie.SetActive (true);
		Engine.Run (0.1f);
		Assert.Equal (0, ik.ikWeight);
		zombie.SetActive (false);
		Engine.Run (2);
		Assert.True (ik.ikWeight > 0.5f);
	}

	[Fact]
	public void TouchDragMovesTheCamera ()
	{
		World.Fresh ();
		CamDrag cam = null;
		Engine.Build (() => cam = Add<CamDrag> ("Camera"));
		for (int i = 0; i < 30; i++) {
			// Thirty frames of a (10, 5) drag move the camera toward negative x beyond -5 and
			// positive y above 2.
			Input.touches.Add (new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2 (10, 5) });
			Engine.Frame (1 / 30f);
		}
		Assert.True (cam.transform.position.x < -5 && cam.transform.position.y > 2);
	}

	[Fact]
	public void SpaceWritesNumberedScreenshots ()
	{
		World.Fresh ();
		// The working directory is pointed at a fresh temporary folder so the captures land there,
		// and the finally block restores it even when an assert fails.
		string folder = Directory.CreateTempSubdirectory ("zombie-shots-").FullName, before = Directory.GetCurrentDirectory ();
		Directory.SetCurrentDirectory (folder);
		try {
			Engine.Build (() => Add<baso> ("Screenshots"));
			// Each Space press writes the next numbered file, Capture0 and then Capture1.
			for (int i = 0; i < 2; i++) {
				Input.keysDown.Add (KeyCode.Space);
				Engine.Frame (1 / 60f);
			}
			foreach (string name in new[] { "Capture0.png", "Capture1.png" }) {
				byte[] png = File.ReadAllBytes (Path.Combine (folder, name));
				Assert.Equal (new byte[] { 137, 80, 78, 71 }, png.Take (4));
				// Bytes 16 to 19 and bytes 20 to 23 are each read as a big-endian 32-bit integer
				// and must equal 1920 times 4 and 1080 times 4.
				Assert.Equal (1920 * 4, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
				Assert.Equal (1080 * 4, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
			}
		} finally {
			Directory.SetCurrentDirectory (before);
		}
	}
}
