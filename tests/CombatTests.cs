/*
 * Plays the shooter through the test harness. Level starts fresh, writes the Shake setting, picks
 * a weapon on the menu and enters level 4. Each test then presses the on-screen fire or move stick
 * by calling its FireTouch pointer handlers and advances time with Engine.Frame, Engine.Run or
 * World.Until. It then asserts on bullets, enemies, the hero and the HUD. Zombies come from
 * MyObjectPool and are placed relative to the hero, while dogs, drones, cars and meteors are built
 * by hand from components.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Moving and shooting, enemies, pickups and power-ups.</summary>
public class CombatTests
{
	/// <summary>
	/// Each access searches again by tag, so these helpers never hold an object from one Level call
	/// to the next.
	/// </summary>
	static WeaponControl Gun => GameObject.FindGameObjectWithTag ("RealWPN").GetComponent<WeaponControl> ();
	static FireTouch Fire => GameObject.FindGameObjectWithTag ("FireJ").GetComponent<FireTouch> ();
	/// <summary>
	/// Only the hero's bullets: enemy bullets are filtered out, so shot counting and the empty
	/// check in the beam test see just the player's fire.
	/// </summary>
	static Bull[] Bullets => Object.FindObjectsOfType<Bull> ().Where (b => !b.IsEnemyBullet).ToArray ();

	/// <summary>
	/// PlayerMaker.maker is touched only after ToMenu, and Shake is written before the menu and
	/// level load; the GameLogic returned belongs to level 4.
	/// </summary>
	static GameLogic Level (int weapon, bool shake = false)
	{
		World.Fresh ();
		PlayerPrefs.SetInt ("Shake", shake ? 1 : 0);
		World.ToMenu ();
		PlayerMaker.maker.currentWeapon = weapon;
		return World.ToLevel (4);
	}

	/// <summary>A zombie from the pool, stood at offset from the hero.</summary>
	static RagZomControl ZombieAt (Vector3 offset, System.Func<GameObject> get = null)
	{
		// Without get, the zombie comes from GetSimple; passing GetPopo, GetGiant or GetPunk gives
		// that kind instead. The position is set before SetActive, so the zombie is already in
		// place when it becomes active.
		GameObject z = (get ?? MyObjectPool.myPool.GetSimple) ();
		z.transform.position = World.Hero.transform.position + offset;
		z.SetActive (true);
		return z.GetComponent<RagZomControl> ();
	}

	static Dog DogAt (Vector3 offset, int health = 200)
	{
		// The dog stays inactive while its components and fields are set and is switched on last,
		// so it starts with startHealth, bloodHit and its position already given.
		var dogObject = new GameObject ("Dog") { tag = "Dog" };
		dogObject.SetActive (false);
		dogObject.AddComponent<CapsuleCollider> ();
		dogObject.AddComponent<NavMeshAgent> ();
		dogObject.AddComponent<AudioSource> ();
		dogObject.AddComponent<Animator> ();
		var dog = dogObject.AddComponent<Dog> ();
		dog.startHealth = health;
		dog.bloodHit = new GameObject ("DogBlood").AddComponent<ParticleSystem> ();
		dog.transform.position = World.Hero.transform.position + offset;
		dogObject.SetActive (true);
		return dog;
	}

	/// <summary>
	/// Each row pairs a weapon index with the bullets one shot must release, e.g. weapon 4 fires 4
	/// per shot and weapon 0 one.
	/// </summary>
	[Theory]
	[InlineData (0, 1)]
	[InlineData (3, 2)]
	[InlineData (4, 4)]
	[InlineData (13, 2)]
	[InlineData (11, 1)]
	[InlineData (14, 1)]
	public void FireButtonShootsTheWeaponsPatternForAWholeMagazine (int weapon, int bullets)
	{
		var logic = Level (weapon, shake: true);
		Vector3 rest = Camera.main.transform.localPosition;
		bool flashed = false, shaken = false;
		var perShot = new List<int> ();
		var distances = new Dictionary<Bull, float> ();
		Fire.OnPointerDown (new PointerEventData ());
		// 87 frames of 1/60 s is 1.45 s of held fire; every weapon in the rows must fit exactly
		// twelve shots in that span.
		for (int frame = 0; frame < 87; frame++) {
			Engine.Frame (1 / 60f);
			// A bullet was just fired when it was not in flight or is back at the muzzle.
			var now = Bullets.ToDictionary (b => b, b => Vector3.Distance (b.transform.position, Gun.transform.position));
			// With weapon 3, a frame where two bullets leave the muzzle adds 2 to perShot, and
			// frames between shots add nothing, so perShot gets one entry per shot.
			int fired = now.Count (b => !distances.TryGetValue (b.Key, out float was) || b.Value < was);
			if (fired > 0) perShot.Add (fired);
			distances = now;
			flashed |= Gun.flashLight.enabled;
			shaken |= rest != Camera.main.transform.localPosition;
			// True on one frame only, the frame of the sixth shot, so the pause check runs once
			// per row.
			if (fired > 0 && perShot.Count == 6) {
				// Paused mid-shake, the camera holds still.
				Vector3 held = Camera.main.transform.localPosition;
				logic.Pause ();
				Engine.Run (10 / 60f);
				Assert.Equal (held, Camera.main.transform.localPosition);
				logic.UnPause ();
			}
		}
		Assert.Equal (Enumerable.Repeat (bullets, 12), perShot);
		// Shake is on for this test, so the muzzle light and a camera offset must each show on at
		// least one frame.
		Assert.True (flashed && shaken);
		Fire.OnPointerUp (new PointerEventData ());
		Engine.Run (0.5f);
		Assert.Equal (rest, Camera.main.transform.localPosition);
	}

	[Fact]
	public void MagazineEmptiesThenReloadsAndNoShakeWhenItIsOff ()
	{
		// Shake is off here (Level's default), so the camera must not move at all while firing.
		Level (0);
		Vector3 rest = Camera.main.transform.localPosition;
		Fire.OnPointerDown (new PointerEventData ());
		Engine.Run (1.45f);
		Assert.Equal ("0", Gun.bulletCounterText.text);
		Assert.Equal (rest, Camera.main.transform.localPosition);
		// Fire stays held for another second on an empty magazine: the reload flag is set while
		// the counter stays at 0.
		Engine.Run (1);
		Assert.True (World.Hero.GetComponent<Animator> ().GetBool ("Reload"));
		Assert.Equal ("0", Gun.bulletCounterText.text);
		Fire.OnPointerUp (new PointerEventData ());
		Engine.Run (1.2f);
		Assert.Equal (Gun.maxCount.ToString (), Gun.bulletCounterText.text);
		Assert.False (Gun.flashLight.enabled);
	}

	[Fact]
	public void SticksMoveAndTurnTheHero ()
	{
		Level (0);
		var hero = World.Hero.transform;
		float x = hero.position.x;
		// The move stick is pressed and Horizontal held at 1 for a second; 2.5 to 3 units along +x
		// and a yaw near 90 degrees mean the hero walks and faces +x.
		GameObject.FindGameObjectWithTag ("MoveJ").GetComponent<FireTouch> ().OnPointerDown (new PointerEventData ());
		Input.axes["Horizontal"] = 1;
		Engine.Run (1);
		Assert.InRange (hero.position.x - x, 2.5f, 3);
		Assert.InRange (hero.eulerAngles.y, 80, 91);
	}

	[Fact]
	public void SniperAndRainbowHitThroughTheirBeams ()
	{
		// Weapon 15 must kill the zombie 3 units ahead within 0.12 s while no player bullet is in
		// flight.
		Level (15);
		RagZomControl zombie = ZombieAt (new Vector3 (0, 0, 3));
		Fire.OnPointerDown (new PointerEventData ());
		Engine.Run (0.12f);
		Assert.Empty (Bullets);
		Assert.True (zombie.isDead);

		Level (12);
		zombie = ZombieAt (new Vector3 (0, 0, 3));
		Fire.OnPointerDown (new PointerEventData ());
		// Weapon 12 turns its sniper beam and shootPS emission on within one frame of the press
		// and both off within one frame of release.
		Engine.Frame (1 / 60f);
		Assert.True (Gun.sniper.enabled && Gun.shootPS.enableEmission);
		Engine.Run (0.1f);
		Assert.True (zombie.isDead);
		Fire.OnPointerUp (new PointerEventData ());
		Engine.Frame (1 / 60f);
		Assert.False (Gun.sniper.enabled || Gun.shootPS.enableEmission);
	}

	[Fact]
	public void RocketsAndGrenadesBlastTheZombiesAround ()
	{
		// For weapons 16 and 14 the two zombies stand about 0.42 units apart (√(0.3² + 0.3²)), so
		// one blast must kill both, giving a killCount of exactly 2.
		foreach (int weapon in new[] { 16, 14 }) {
			var logic = Level (weapon);
			RagZomControl[] zombies = { ZombieAt (new Vector3 (0, 0, 3)), ZombieAt (new Vector3 (0.3f, 0, 3.3f)) };
			Fire.OnPointerDown (new PointerEventData ());
			Engine.Run (0.5f);
			Assert.All (zombies, z => Assert.True (z.isDead));
			Assert.Equal (2, logic.killCount);
			Assert.True (Gun.bulletCounterText.transform.GetChild (0).gameObject.activeSelf);
			Assert.Null (GameObject.FindGameObjectWithTag ("Reload"));
		}
	}

	[Fact]
	public void ZombiesChaseAndHurtTheHeroAndBulletsKillThem ()
	{
		var logic = Level (0);
		// Starting 4 units away, the biter must end up 2.5 to 3.5 units from the hero after a
		// second, i.e. close 0.5 to 1.5 units.
		RagZomControl biter = ZombieAt (new Vector3 (-4, 0, 0));
		Engine.Run (1);
		Assert.InRange (Vector3.Distance (biter.transform.position, World.Hero.transform.position), 2.5f, 3.5f);
		Engine.Run (3.5f);
		Assert.True (World.Hero.health < 100);
		Assert.Equal (World.Hero.health, World.Named<Slider> ("HealthSlider").value);
		Assert.Equal (World.Hero.health + "/100", World.Named<Text> ("HealthText").text);

		RagZomControl zombie = ZombieAt (new Vector3 (0, 0, 6));
		// The right stick aims straight ahead along +z (HorizontalR 0, VerticalR 1) at the zombie
		// 6 units away; fire is held until it dies or 2 s pass.
		Input.axes["HorizontalR"] = 0;
		Input.axes["VerticalR"] = 1;
		Fire.OnPointerDown (new PointerEventData ());
		Assert.True (World.Until (() => zombie.isDead, 2));
		Assert.False (zombie.GetComponents<CapsuleCollider> ().Any (c => c.enabled));
		Assert.True (zombie.ragdollRoot.gameObject.activeSelf);
		Assert.Equal ("1", logic.killCountText.text);
	}

	[Fact]
	public void ShootersBombersAndGiantsAttackInTheirWays ()
	{
		Level (0);
		var pool = MyObjectPool.myPool;
		RagZomControl shooter = ZombieAt (new Vector3 (2, 0, 0), pool.GetPopo);
		Engine.Run (3.5f);
		Assert.True (shooter.GetComponent<Animator> ().GetBool ("Shoot"));
		Assert.True (World.Hero.health < 100);

		World.Hero.health = 100;
		// Health is reset to 100, so the check below means the giant half a unit ahead and the
		// bomber half a unit to the side together took at least 18 within 1.3 s.
		RagZomControl giant = ZombieAt (new Vector3 (0, 0, 0.5f), pool.GetGiant);
		RagZomControl bomber = ZombieAt (new Vector3 (-0.5f, 0, 0), pool.GetPunk);
		Engine.Run (0.5f);
		Assert.True (giant.GetComponent<Animator> ().GetBool ("Attack"));
		Engine.Run (0.8f);
		Assert.True (bomber.isDead);
		Assert.True (World.Hero.health <= 82);
	}

	[Fact]
	public void BomberBlowingItselfUpLeavesTheWaveButIsNoKill ()
	{
		var logic = Level (0);
		// No shot is fired: the bomber dies on its own, and the wave counts it as gone but not as
		// a kill, e.g. a waveLength of 10 then shows 9 remaining.
		RagZomControl bomber = ZombieAt (new Vector3 (-0.5f, 0, 0), MyObjectPool.myPool.GetPunk);
		Engine.Run (1.3f);
		Assert.True (bomber.isDead);
		Assert.Equal (0, logic.killCount);
		Assert.Equal ("0", logic.killCountText.text);
		Assert.Equal (1, logic.diedZoms);
		Assert.Equal ((logic.waveLength - 1).ToString (), logic.zomsRemain.text);
	}

	[Fact]
	public void DogsAndDronesAreShotAndCarsAndMeteorsKill ()
	{
		var logic = Level (0);
		Dog dog = DogAt (new Vector3 (0, 0, 3));
		Fire.OnPointerDown (new PointerEventData ());
		Engine.Run (1.5f);
		Assert.True (dog.bloodHit.isPlaying);
		Assert.True (dog.GetComponent<Animator> ().GetBool ("Die"));
		Assert.Equal (1, logic.killCount);
		Fire.OnPointerUp (new PointerEventData ());

		// The drone is assembled inactive and switched on last. Its agent speed of 0 keeps the
		// NavMeshAgent from moving it from 2.5 units ahead, its body is also its hoverTarget, and
		// the gun sits one unit in front.
		var drone = new GameObject ("Drone") { tag = "Drone" };
		drone.SetActive (false);
		drone.AddComponent<SphereCollider> ();
		drone.AddComponent<NavMeshAgent> ().speed = 0;
		drone.AddComponent<AudioSource> ();
		var control = drone.AddComponent<DroneControl> ();
		control.droneBody = control.hoverTarget = new GameObject ("Body").transform;
		control.droneBody.parent = drone.transform;
		control.gun = new GameObject ("Gun").transform;
		control.gun.parent = drone.transform;
		control.gun.localPosition = new Vector3 (0, 0, 1);
		control.wings = new Transform[0];
		control.hitPs = new GameObject ("DroneHit").AddComponent<ParticleSystem> ();
		drone.transform.position = World.Hero.transform.position + new Vector3 (0, 0, 2.5f);
		drone.SetActive (true);
		Assert.True (World.Until (() => World.Hero.health < 100, 5));
		Fire.OnPointerDown (new PointerEventData ());
		Assert.True (World.Until (() => !drone.activeSelf, 4));
		Assert.True (logic.cams[0].transform.parent.GetComponent<FollowCam> ().DroneDiePs.isPlaying);

		// The car moves +z at 10 units/s from 2 units behind the zombie, so in 0.3 s it covers 3
		// units and passes over the zombie's spot.
		RagZomControl zombie = ZombieAt (new Vector3 (5, 0, 0));
		var car = new GameObject ("Car") { tag = "Car" };
		car.AddComponent<SphereCollider> ();
		car.AddComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 10);
		car.transform.position = zombie.transform.position - new Vector3 (0, 0, 2);
		Engine.Run (0.3f);
		Assert.True (zombie.isDead);
		// The velocity is kept, so placed 1.5 units behind the hero the car reaches him in the
		// next 0.3 s, and the hit must take all his health.
		car.transform.position = World.Hero.transform.position - new Vector3 (0, 0, 1.5f);
		Engine.Run (0.3f);
		Assert.Equal (0, World.Hero.health);
	}

	[Fact]
	public void MeteorKillsTheHero ()
	{
		Level (0);
		var meteor = new GameObject ("Meteor") { tag = "Meteor" };
		meteor.AddComponent<SphereCollider> ();
		meteor.transform.position = World.Hero.transform.position;
		Engine.Run (0.1f);
		Assert.Equal (0, World.Hero.health);
	}

	[Fact]
	public void DogsDieOnlyBelowZeroAndPoolsGrowOnlyWhenAllowed ()
	{
		Level (0);
		// 50 damage on 50 health leaves the dog alive at 0, and one more point kills it.
		Dog dog = DogAt (new Vector3 (8, 0, 8), 50);
		dog.TakeDamage (50);
		Assert.False (dog.GetComponent<Animator> ().GetBool ("Die"));
		dog.TakeDamage (1);
		Assert.True (dog.GetComponent<Animator> ().GetBool ("Die"));

		var pool = MyObjectPool.myPool;
		// Each zombie is switched on before the next request, and the six requests must give six
		// different objects.
		var simples = Enumerable.Range (0, 6).Select (i => pool.GetSimple ()).Select (z => { z.SetActive (true); return z; }).ToList ();
		Assert.Equal (6, simples.Distinct ().Count ());
		pool.canGrow = false;
		while (pool.GetBeard () is GameObject beard) beard.SetActive (true);
		Assert.Equal (5, World.Zombies.Count (z => z.name == "Beard(Clone)"));
		pool.canGrow = true;
		while (pool.GetBomb () is GameObject bomb) bomb.SetActive (true);
		Assert.Equal (2, pool.pooledBomb.Count);
	}
}
