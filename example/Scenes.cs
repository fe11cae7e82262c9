/*
 * Builds in code the objects each scene needs, when the engine asks for a build index. Build
 * passes the index to Boot, Menu, WeaponShop, Level or Results. These create objects through Obj,
 * Add, Label, Knob, Bar and Prefab, then fill script fields directly or through Set by reflection.
 * The names and tags given here are what the scripts and Program find objects by, so renaming one
 * breaks that lookup. Set throws a NullReferenceException when the target has no field of that
 * name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Does the engine's part for the scenes: builds in code the objects that each scene's scripts look
/// up, by the build indices the scripts use. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>The levels' floor, where the scripts drop coins, chests and power-ups.</summary>
	public const float Ground = -9.127f;

	/// <summary>
	/// Each name must be a field of PlayerMaker, because Boot sets the fields by name. Menu's hero
	/// list keeps this order: hero 0 starts bought and selected, and each later hero costs 100
	/// more.
	/// </summary>
	public static readonly string[] HeroNames = {
		"Handsome", "Gamer", "girl_1", "girl_2", "basky", "magic", "Doctor", "Slender", "Soldier", "SoldierWinter", "skully", "PewMan",
		"emoBoy", "Terminator", "Dude_pool", "Woody", "Ghost_Racer", "vampy", "pumpy", "ppap", "mark", "jack", "santa", "elf" };

	/// <summary>
	/// These are PlayerMaker field names too. The index sets the weapon type in Boot and each gun's
	/// position and price in WeaponShop.
	/// </summary>
	public static readonly string[] WeaponNames = {
		"BlackPistol", "heavyPistol", "pixelGun", "MiniShotGun", "ShotGun", "ak47", "AssaultRifle", "G3", "RifleMachine",
		"UZI", "MiniUZI", "DoggyGun", "LaserGun", "MachineGun", "GrenadeGun", "Sniper", "RocketLauncher" };

	/// <summary>The project's physics layer for bullets, which do not hit each other.</summary>
	public const int BulletLayer = 8;

	/// <summary>
	/// An index outside 0 to 6 builds nothing.
	/// </summary>
	public static void Build (int scene)
	{
		// This is set again on every build, so bullets never collide with one another in any
		// scene.
		Physics.IgnoreLayerCollision (BulletLayer, BulletLayer);
		switch (scene) {
		case 0: Add<introSkipper> ("Intro").delay = 3; break;
		case 1: Boot (); break;
		case 2: Menu (); break;
		case 3: WeaponShop (); break;
		// Scenes 4 and 6 share one layout. Scene 6 is the endless mode, loaded by Menu's second
		// map.
		case 4: Level (false); break;
		case 5: Results (); break;
		case 6: Level (true); break;
		}
	}

	/// <summary>
	/// Every scene object goes through here. A null tag leaves the default tag. The object is
	/// switched on or off only after it has been placed. pos is a local position, which is the
	/// world position when there is no parent.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, string tag = null, bool active = true, Vector3 pos = default)
	{
		var g = new GameObject (name);
		if (tag != null) g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = pos;
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Creates an object and adds a single component T to it.
	/// </summary>
	static T Add<T> (string name, Transform parent = null, string tag = null, bool active = true) where T : Component, new() =>
		Obj (name, parent, tag, active).AddComponent<T> ();

	static Text Label (string name, Transform parent, string text)
	{
		var label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	static Image Knob (string name, Transform parent)
	{
		var image = Add<Image> (name, parent);
		image.gameObject.AddComponent<RectTransform> ();
		return image;
	}

	static Slider Bar (string name, Transform parent, string tag = null)
	{
		var bar = Add<Slider> (name, parent, tag);
		// Every bar runs up to 100, the same scale as the "100/100" health text in Level.
		bar.maxValue = 100;
		return bar;
	}

	static GameObject Prefab (string name, string tag = null)
	{
		// Unlike Obj, the object goes to Engine.Prefab and the returned object is used. It gets no
		// parent, position or active state.
		GameObject g = Engine.Prefab (new GameObject (name));
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>Sets a field that the engine's inspector would set, private or not.</summary>
	static void Set (object target, string field, object value) =>
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);

	/// <summary>
	/// Each call makes a new blank clip.
	/// </summary>
	static AudioClip Clip () => new AudioClip ();

	static void Boot ()
	{
		// PlayerMaker starts with 100 coins. Each hero and weapon prefab lands in the field of the
		// same name.
		var maker = Add<PlayerMaker> ("PlayerMaker");
		maker.skipScene = true;
		maker.MyMoney = 100;
		foreach (string hero in HeroNames)
			Set (maker, hero, Hero (hero));
		// These two bullets are shared by every weapon that does not replace its own bullet: 25
		// damage for the bullet and 100 for the rocket.
		var bullet = Bullet ("Bullet", 25);
		var rocket = Bullet ("Rocket", 100, b => b.IsRocket = true);
		// Extras for each weapon, keyed by name. A weapon with no entry gets null from
		// GetValueOrDefault and keeps the base setup. Weapon runs these after setting the shared
		// bullet, so an entry can swap in its own.
		var kinds = new Dictionary<string, Action<WeaponControl>> {
			["pixelGun"] = w => w.bullet = Bullet ("PixelBullet", 25, b => { b.IsPixel = true; Add<SpriteRenderer> ("Pixel", b.transform); }),
			["MiniShotGun"] = w => w.IsTwoBullet = true,
			["ShotGun"] = w => w.IsMultiBullet = true,
			["ak47"] = w => w.Rapid = true,
			["DoggyGun"] = w => { w.IsNyan = true; w.ContSound = true; w.nyanAud = w.gameObject.AddComponent<AudioSource> (); w.bullet = Bullet ("NyanBullet", 25, b => b.IsNyan = true); },
			["LaserGun"] = w => { w.IsRainBow = true; w.sniper = Beam (w); },
			["MachineGun"] = w => { w.hasRotater = true; w.rotater = Obj ("Rotater", w.transform).transform; w.rotaterPs = Add<ParticleSystem> ("RotaterPs", w.transform); },
			["GrenadeGun"] = w => { w.IsGrenadeL = true; w.bullet = rocket; },
			["Sniper"] = w => { w.IsSniper = true; w.sniper = Beam (w); w.sniper.gameObject.AddComponent<SpriteRenderer> (); },
			["RocketLauncher"] = w => { w.rLauncher = true; w.bullet = rocket; w.rocketAnim = w.gameObject.AddComponent<Animator> (); },
		};
		for (int i = 0; i < WeaponNames.Length; i++) {
			string name = WeaponNames[i];
			// Integer division spreads the types 0 to 3 along the list. BlackPistol (i = 0) gets
			// 0, ak47 (5) gets 20/17 = 1, and RocketLauncher (16) gets 64/17 = 3.
			Set (maker, name, Weapon (name, i * 4 / WeaponNames.Length, bullet, kinds.GetValueOrDefault (name), true));
		}
		maker.small = new RuntimeAnimatorController { name = "small" };
		maker.mid = new RuntimeAnimatorController { name = "mid" };
		maker.big = new RuntimeAnimatorController { name = "big" };
		maker.heavy = new RuntimeAnimatorController { name = "heavy" };
		// The Progress tag is how Advertisements and Program find this object.
		Add<InGameProgress> ("InGameProgress", tag: "Progress");
		Add<Advertisements> ("Advertisements");
	}

	static GameObject Hero (string name)
	{
		// Every hero is tagged Player, which Program and Level's Back button look up.
		GameObject g = Prefab (name, "Player");
		g.AddComponent<Rigidbody> ();
		// A solid capsule of radius 0.3 for the body, plus a trigger sphere added next.
		g.AddComponent<CapsuleCollider> ().radius = 0.3f;
		var reach = g.AddComponent<SphereCollider> ();
		reach.isTrigger = true;
		g.AddComponent<AudioSource> ();
		g.AddComponent<Animator> ();
		g.AddComponent<IKHandler> ();
		var player = g.AddComponent<PlayerScript> ();
		Obj ("Spine", g.transform).AddComponent<Rigidbody> ().isKinematic = true;
		// The hand sits 0.2 in front of the hero.
		player.hand = Obj ("Hand", g.transform, pos: new Vector3 (0, 0, 0.2f)).transform;
		Obj ("Shield", g.transform, active: false);
		Obj ("Aimer", g.transform, "Aimer");
		Set (player, "bloodHit", Add<ParticleSystem> ("BloodHit", g.transform));
		Set (player, "bloodFlow", Add<ParticleSystem> ("BloodFlow", g.transform));
		player.footStep = new[] { Clip (), Clip () };
		return g;
	}

	static GameObject Bullet (string name, int damage, Action<Bull> kind = null)
	{
		GameObject g = Prefab (name, "Bullet");
		// Layer 8, so bullets pass through one another (see Build).
		g.layer = BulletLayer;
		g.AddComponent<Rigidbody> ();
		var bull = g.AddComponent<Bull> ();
		bull.bullDamage = damage;
		bull.distance = 12;
		// kind runs before the collider is chosen, because kind is what sets IsNyan. Nyan bullets
		// get a 0.2 box; all others get a sphere of radius 0.1.
		kind?.Invoke (bull);
		if (bull.IsNyan)
			g.AddComponent<BoxCollider> ().size = new Vector3 (0.2f, 0.2f, 0.2f);
		else
			g.AddComponent<SphereCollider> ().radius = 0.1f;
		return g;
	}

	static CapsuleCollider Beam (WeaponControl w)
	{
		// A disabled capsule tagged Sniper, 3 units in front of the gun with radius 2.5. LaserGun
		// and Sniper both use it as their sniper field.
		var beam = Add<CapsuleCollider> ("Beam", w.transform, "Sniper");
		beam.transform.localPosition = new Vector3 (0, 0, 3);
		beam.radius = 2.5f;
		beam.enabled = false;
		return beam;
	}

	static GameObject Weapon (string name, int type, GameObject bullet, Action<WeaponControl> kind, bool prefab)
	{
		// With prefab true the gun is a template made by Prefab. With false it is an inactive
		// scene object, as for Level's special guns. Both are tagged RealWPN.
		GameObject g = prefab ? Prefab (name, "RealWPN") : Obj (name, tag: "RealWPN", active: false);
		g.AddComponent<AudioSource> ();
		g.AddComponent<BoxCollider> ().enabled = false;
		g.AddComponent<Rigidbody> ().isKinematic = true;
		var w = g.AddComponent<WeaponControl> ();
		w.weaponType = type;
		// 12 rounds a magazine, so the pool below holds 4 × 12 = 48 bullets.
		w.maxCount = 12;
		// Bullets live 12 units at speed 10, so a whole magazine of the widest pattern (4 a shot)
		// can be in flight.
		w.pooledAmount = 4 * w.maxCount;
		w.bullet = bullet;
		// Two spawn points 0.8 in front of the gun, the second 0.1 to the side.
		w.spawnLoc = Obj ("SpawnLoc", g.transform, pos: new Vector3 (0, 0, 0.8f)).transform;
		w.spawnLoc2 = Obj ("SpawnLoc2", g.transform, pos: new Vector3 (0.1f, 0, 0.8f)).transform;
		w.flashMuzzle = Obj ("Muzzle", g.transform).transform;
		w.flashLight = w.flashMuzzle.gameObject.AddComponent<Light> ();
		w.muzzleSize = Vector3.one;
		w.shootPS = Add<ParticleSystem> ("ShootPs", g.transform);
		Obj ("WPNLHandIk", g.transform);
		// The extras run last, so they can override the bullet or add a beam or rotater.
		kind?.Invoke (w);
		return g;
	}

	static void Menu ()
	{
		var cam = Obj ("Main Camera", tag: "MainCamera", pos: new Vector3 (0, 1, -5));
		cam.AddComponent<Camera> ();
		cam.AddComponent<Animator> ();

		var menu = Add<MenuManager> ("MenuManager");
		menu.gameObject.AddComponent<AudioSource> ().clip = Clip ();
		menu.CanvasAnim = Add<Animator> ("Canvas");
		menu.nameAnim = Add<Animator> ("Name");
		menu.coinsPS = Add<ParticleSystem> ("CoinsPs");
		menu.vidButton = Add<Image> ("GiftButton");
		// The menu's one coin label, written by a buy, a gift and the Rate reward.
		menu.coinsCount = Add<Text> ("MoneyText");
		menu.greyGift = new Sprite ();
		menu.checkMark = Obj ("CheckMark", active: false);
		menu.DoublerConfirm = Obj ("DoublerConfirm", active: false);

		var fx = Add<MenuFX> ("MenuFX");
		fx.nightProps = Obj ("NightProps", active: false);
		fx.dayProps = Obj ("DayProps");
		fx.XmasProps = Obj ("XmasProps", active: false);
		fx.face = Add<SpriteRenderer> ("Face");
		fx.D_Light = Add<Light> ("DayLight");
		fx.P_Light = Add<Light> ("PumpkinLight", active: false);

		// The loading UI is built first so the selecter can hold it as uiMan.
		var loading = UIControl ();
		var selecter = Add<CharacterSelecter> ("CharacterSelecter");
		selecter.gameObject.AddComponent<AudioSource> ();
		Set (selecter, "cheer", Clip ());
		Set (selecter, "selectSound", Clip ());
		// Heroes are inactive objects, one per HeroNames entry. Hero i costs 100 × i, from 0 up to
		// 2300.
		selecter.herores = new GameObject[HeroNames.Length];
		for (int i = 0; i < HeroNames.Length; i++) {
			var hero = Add<HeroShopId> (HeroNames[i], active: false);
			hero.gameObject.AddComponent<Animator> ();
			hero.name = HeroNames[i];
			hero.price = 100 * i;
			hero.bought = hero.selected = i == 0;
			hero.Bag = Obj ("Bag", hero.transform);
			selecter.herores[i] = hero.gameObject;
		}
		// The weapon displays are inactive empty objects in WeaponNames order.
		selecter.Weapons = Array.ConvertAll (WeaponNames, n => Obj (n, active: false));
		selecter.maps = new MapId[3];
		// Map i costs 300 × i (0, 300, 600) and only map 0 starts bought. Map 1 loads scene 6;
		// maps 0 and 2 load scene 4.
		for (int i = 0; i < 3; i++) {
			var map = Add<MapId> ("Map" + i);
			map.id = i;
			map.price = 300 * i;
			map.bought = i == 0;
			map.sceneToLoad = i == 1 ? 6 : 4;
			map.tala = Obj ("Lock", map.transform);
			selecter.maps[i] = map;
		}
		selecter.actionText = Add<Text> ("ActionText");
		// The selecter, the settings and the menu all share the one MoneyText label.
		selecter.moneyText = menu.coinsCount;
		selecter.nameText = Add<Text> ("NameText");
		selecter.buyCanvas = Obj ("BuyCanvas", active: false);
		selecter.bagPs = Add<ParticleSystem> ("BagPs");
		selecter.uiMan = loading;
		selecter.menuMan = menu;

		var settings = Add<Settings> ("Settings");
		settings.menuCanvas = Add<Canvas> ("MenuCanvas");
		settings.settingCanvas = Add<Canvas> ("SettingCanvas", active: false);
		settings.BuyCanvas = Add<Canvas> ("ShopCanvas", active: false);
		settings.statCanvas = Add<Canvas> ("StatCanvas", active: false);
		settings.Environment = Obj ("Environment").transform;
		settings.aaButton = Knob ("AAKnob", settings.settingCanvas.transform);
		settings.musicButton = Knob ("MusicKnob", settings.settingCanvas.transform);
		settings.shadowButton = Knob ("ShadowKnob", settings.settingCanvas.transform);
		settings.shakeButton = Knob ("ShakeKnob", settings.settingCanvas.transform);
		settings.menuLight = Add<Light> ("MenuLight");
		// One label per stat, each put into the Settings field of the same name.
		foreach (string stat in new[] { "maxKills", "max_Timed_Kills", "maxTime", "maxWaves", "totalKills", "totalWaves", "resText" })
			Set (settings, stat, Add<Text> (stat, settings.statCanvas.transform));
		settings.coinsCount = menu.coinsCount;
		settings.onColor = Color.green;
		settings.offColor = Color.red;
		settings.rateButton = Obj ("RateButton");

		var shop = Add<IAPModel> ("IAP");
		shop.gameObject.AddComponent<Purchaser> ();
		shop.coinCount = Add<Text> ("ShopCoins", settings.BuyCanvas.transform);

		var sound = Add<UISound> ("UISound");
		sound.gameObject.AddComponent<AudioSource> ();
		sound.select = Clip (); sound.back = Clip (); sound.special1 = Clip (); sound.NextPrev = Clip ();
	}

	/// <summary>
	/// Builds one loading controller with its splash and slider hidden. Menu, WeaponShop, Level and
	/// Results each call this, so each of those scenes gets its own.
	/// </summary>
	static UIControl UIControl ()
	{
		var loading = Add<UIControl> ("Loading");
		loading.splash = Add<Image> ("Splash", loading.transform, active: false);
		loading.loadSlider = Add<Slider> ("LoadSlider", loading.transform, active: false);
		loading.tipText = Add<Text> ("Tip", loading.transform);
		loading.tips = new[] { "Keep moving.", "Reload behind cover.", "Chests grow with every coin." };
		loading.loadingStartDelay = 0.5f;
		return loading;
	}

	static void WeaponShop ()
	{
		var cam = Obj ("Main Camera", tag: "MainCamera", pos: new Vector3 (0, 0, -10));
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioSource> ();
		var control = cam.AddComponent<WPNCamControl> ();
		Set (control, "selectSound", Clip ());
		Set (control, "cheer", Clip ());
		// Guns stand 2 units apart along x, and gun i costs 200 × i. Only gun 0 starts bought and
		// selected. The WPN tag and the sphere collider come with each gun.
		control.gun = new Transform[WeaponNames.Length];
		for (int i = 0; i < WeaponNames.Length; i++) {
			var gun = Add<WeaponShopId> (WeaponNames[i], tag: "WPN");
			gun.transform.position = new Vector3 (2 * i, 0, 0);
			gun.gameObject.AddComponent<SphereCollider> ();
			Add<SpriteRenderer> ("Lock", gun.transform);
			gun.id = i;
			gun.price = 200 * i;
			gun.name = WeaponNames[i];
			gun.description = "A " + WeaponNames[i] + ".";
			gun.camZoom = -4;
			gun.selcetedPos = new Vector3 (0, -1, 0);
			gun.bought = gun.selected = i == 0;
			control.gun[i] = gun.transform;
		}
		control.ActionText = Add<Text> ("ActionText");
		control.canvasAnim = Add<Animator> ("Canvas");
		control.moneyText = Add<Text> ("MoneyText");
		control.weaponName = Add<Text> ("WeaponName");
		control.weaponDesc = Add<Text> ("WeaponDesc");
		control.buyCanvas = Obj ("BuyCanvas", active: false);
		control.LockPS = Add<ParticleSystem> ("LockPs", Obj ("LockFx").transform);
		control.shopCanvas = Add<Canvas> ("ShopCanvas", active: false);
		control.bulb = Add<Light> ("Bulb");
		control.selectedSprite = Obj ("Selected").transform;
		control.sceneMan = UIControl ();
	}

	/// <summary>
	/// Both level scenes use this layout; endless only changes GameLogic.IsEndless.
	/// </summary>
	static void Level (bool endless)
	{
		var ui = Obj ("UI", tag: "UI");
		ui.AddComponent<Animator> ();
		var pow = ui.AddComponent<PowUI> ();
		pow.fastRect = Add<RectTransform> ("FastBar", ui.transform);
		pow.slowRect = Add<RectTransform> ("SlowBar", ui.transform);
		pow.shieldRect = Add<RectTransform> ("ShieldBar", ui.transform);
		// Each power-up bar gets a child Countdown slider. The fast and shield times are 10, and
		// the slow time is 5.
		foreach (RectTransform r in new[] { pow.fastRect, pow.slowRect, pow.shieldRect })
			Bar ("Countdown", r.transform);
		pow.fastTime = pow.shieldTime = 10;
		pow.slowTime = 5;
		var hud = Obj ("HUD", ui.transform);
		// Program finds the fire button by its FireJ tag. The Loader bar sits under it.
		Bar ("Loader", Add<FireTouch> ("FireJ", hud.transform, "FireJ").transform);
		Add<FireTouch> ("MoveJ", hud.transform, "MoveJ");
		// Health starts full, at 100 on both the slider and the text.
		Bar ("HealthSlider", hud.transform, "HealthSlider").value = 100;
		Label ("HealthText", hud.transform, "100/100").tag = "HealthText";
		Label ("CoinCounter", hud.transform, "0").tag = "CoinCounter";
		// The third argument is the tag. The Infinite child starts hidden.
		Obj ("Infinite", Add<Text> ("BulletCountText", hud.transform, "BulletCountText").transform, active: false);
		Obj ("Reload", hud.transform, "Reload");
		var pause = Add<PMenu> ("PauseMenu", ui.transform);
		pause.gameObject.AddComponent<RectTransform> ().anchoredPosition = new Vector2 (90, 0);
		pause.Hud = hud;
		var loading = UIControl ();
		var back = Add<Button> ("Back", pause.transform);
		// UnityEvent listeners run in the order they were added. So Back restores time scale 1
		// before calling the player's back.
		back.onClick.AddListener (() => loading.SetTimeScale (1));
		back.onClick.AddListener (() => GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ().back ());
		Add<Canvas> ("WCanvas", tag: "WCanvas");

		// The camera box sits 8 above the floor and 4 back, with three cameras tilted 60° down.
		// Only camera 0 is enabled and tagged MainCamera, and all their Animators start off.
		var box = Obj ("CamBox", tag: "CamBox", pos: new Vector3 (0, Ground + 8, -4));
		box.AddComponent<AudioSource> ();
		var cams = new Camera[3];
		for (int i = 0; i < 3; i++) {
			var c = Obj ("Camera" + i, box.transform, i == 0 ? "MainCamera" : null);
			c.transform.rotation = Quaternion.Euler (60, 0, 0);
			cams[i] = c.AddComponent<Camera> ();
			cams[i].enabled = i == 0;
			c.AddComponent<Animator> ().enabled = false;
		}
		// Only the main camera gets the shake, and its blur starts switched off.
		cams[0].gameObject.AddComponent<CamShake> ();
		cams[0].gameObject.AddComponent<BlurOptimized> ().enabled = false;
		var follow = box.AddComponent<FollowCam> ();
		follow.blood = Add<Image> ("Blood", ui.transform);
		follow.xpl = Prefab ("Explosion");
		follow.punchAudS = Add<AudioSource> ("PunchSound", box.transform);
		follow.wall = Add<ParticleSystem> ("WallPs");
		follow.DogDiePs = Add<ParticleSystem> ("DogDiePs");
		follow.DroneDiePs = Add<ParticleSystem> ("DroneDiePs");
		follow.coinPs = Add<ParticleSystem> ("CoinPs");
		follow.carHitPs = Add<ParticleSystem> ("CarHitPs");

		// Sits on the floor and carries ZombiePlan, the pool and GameLogic. Its four children at
		// (±8, 0, ±8) are local to it, so they lie on the floor too.
		var game = Obj ("GameLogic", tag: "GameController", pos: new Vector3 (0, Ground, 0));
		game.AddComponent<AudioSource> ();
		game.AddComponent<ZombiePlan> ();
		var pool = game.AddComponent<MyObjectPool> ();
		var logic = game.AddComponent<GameLogic> ();
		foreach (var p in new[] { new Vector3 (-8, 0, 8), new Vector3 (8, 0, 8), new Vector3 (-8, 0, -8), new Vector3 (8, 0, -8) })
			Obj ("ZombieSpawn", game.transform, pos: p);
		// Three hero spawns on the floor at x = 0, 1 and -1. They have no parent, so these are
		// world positions.
		logic.spawnPos = Array.ConvertAll (new[] { 0, 1, -1 }, x => Obj ("HeroSpawn", pos: new Vector3 (x, Ground, 0)).transform);
		logic.IsEndless = endless;
		foreach (string clip in new[] { "blast", "waveJingle", "thunderClap", "click" })
			Set (logic, clip, Clip ());
		logic.cams = cams;
		logic.killCountText = Label ("Kills", hud.transform, "0");
		logic.waveText = Label ("Wave", hud.transform, "WAVE 1");
		logic.zomsRemain = Add<Text> ("Remaining", hud.transform);
		logic.timerText = Add<Text> ("Timer", hud.transform);
		logic.techDiff = Obj ("TechDiff", active: false);
		logic.mainLight = Add<Light> ("MainLight");
		logic.musicPlayer = Add<AudioSource> ("Music");
		logic.AmbAudio = Add<AudioSource> ("Ambience");
		logic.day = Add<Light> ("Day");
		logic.evening = Add<Light> ("Evening");
		logic.evening.enabled = false;
		logic.thunder = Add<Light> ("Thunder", active: false);
		logic.nightFx = Obj ("NightFx", active: false);
		logic.rainPs = Obj ("Rain", active: false);
		logic.hudCanvas = hud;
		// The chest is a coin power with MoneyValue 10 and increseValue 5, built inactive in the
		// scene like the other pickups.
		logic.coinChest = Pickup ("Chest", c => { c.coinPow = true; c.MoneyValue = 10; c.increseValue = 5; c.chest = Obj ("ChestMesh", c.transform).transform; }).gameObject;
		var special = Bullet ("SpecialBullet", 50);
		// The special guns are inactive scene objects sharing a 50-damage bullet. Gun 1 is type 2,
		// gun 2 is a multi-bullet type 2, and gun 3 is a type 3 with a rotater.
		logic.specialWPN_1 = Weapon ("SpecialGun1", 2, special, null, false);
		logic.specialWPN_2 = Weapon ("SpecialGun2", 2, special, w => w.IsMultiBullet = true, false);
		logic.specialWPN_3 = Weapon ("SpecialGun3", 3, special, w => w.hasRotater = true, false);
		// The kind action only sets hasRotater, so gun 3's rotater and its particle system are
		// filled in here afterwards.
		logic.specialWPN_3.GetComponent<WeaponControl> ().rotater = logic.specialWPN_3.transform;
		logic.specialWPN_3.GetComponent<WeaponControl> ().rotaterPs = Add<ParticleSystem> ("RotaterPs", logic.specialWPN_3.transform);
		logic.whiteTexture = new Texture ();
		var bar = Prefab ("HealthBar");
		Add<Image> ("HealthFill", bar.transform);
		logic.enemyHealthBar = bar;

		pool.canGrow = true;
		// Enemy bullets deal 5. Their sphere is made a trigger after Bullet has added it.
		pool.enemyBullet = Bullet ("EnemyBullet", 5, b => b.IsEnemyBullet = true);
		pool.enemyBullet.GetComponent<SphereCollider> ().isTrigger = true;
		// Speeds are 1 unless given: Runner 1.6 and Giant 0.8. The Giant has 400 health, Popo and
		// Sheriff shoot, and Punk is a bomber.
		pool.runner = Zombie ("Runner", 1.6f);
		pool.popo = Zombie ("Popo", 1, z => z.IsShooter = true);
		pool.builder = Zombie ("Builder");
		pool.simple = Zombie ("Simple");
		pool.punk = Zombie ("Punk", 1, z => z.IsBomber = true);
		pool.giant = Zombie ("Giant", 0.8f, z => { z.IsGiant = true; z.startHealth = 400; });
		pool.citizen = Zombie ("Citizen");
		pool.emo = Zombie ("Emo");
		pool.beard = Zombie ("Beard");
		pool.nerd = Zombie ("Nerd");
		pool.cool = Zombie ("Cool");
		pool.sheriff = Zombie ("Sheriff", 1, z => z.IsShooter = true);
		// Plain coins are worth 1 and red ones 3.
		pool.coin = Coin ("Coin", 1);
		pool.coinRed = Coin ("RedCoin", 3);
		// Pickups builds two inactive copies of each power-up.
		pool.pooledXlr8 = Pickups ("Speed", c => c.fastPow = true);
		pool.pooledShield = Pickups ("Shield", c => c.shieldPow = true);
		pool.pooledBomb = Pickups ("Bomb", c => c.blastPow = true);
		pool.pooledHealth = Pickups ("Health", c => c.healthPow = true);
		pool.pooledSloMo = Pickups ("SlowMotion", c => c.slowPow = true);
	}

	static CoinScript Pickup (string name, Action<CoinScript> kind)
	{
		// Pickups are inactive scene objects tagged Coin, with their capsule disabled. kind picks
		// the power.
		var coin = Add<CoinScript> (name, tag: "Coin", active: false);
		coin.gameObject.AddComponent<CapsuleCollider> ().enabled = false;
		coin.gameObject.AddComponent<Rigidbody> ();
		kind (coin);
		return coin;
	}

	static List<GameObject> Pickups (string name, Action<CoinScript> kind) =>
		new List<GameObject> { Pickup (name, kind).gameObject, Pickup (name, kind).gameObject };

	static GameObject Coin (string name, int value)
	{
		// A coin prefab that spins, with its capsule disabled.
		GameObject g = Prefab (name, "Coin");
		g.AddComponent<CapsuleCollider> ().enabled = false;
		g.AddComponent<Rigidbody> ();
		var coin = g.AddComponent<CoinScript> ();
		coin.coinPow = coin.rotate = true;
		coin.MoneyValue = value;
		return g;
	}

	static GameObject Zombie (string name, float speed = 1, Action<RagZomControl> kind = null)
	{
		GameObject g = Prefab (name, "Zombie");
		// Zombies are on layer 9 and have two capsules, with radius 0.35 and 0.3.
		g.layer = 9;
		g.AddComponent<Rigidbody> ();
		g.AddComponent<CapsuleCollider> ().radius = 0.35f;
		g.AddComponent<CapsuleCollider> ().radius = 0.3f;
		g.AddComponent<NavMeshAgent> ().speed = speed;
		g.AddComponent<Animator> ();
		var zombie = g.AddComponent<RagZomControl> ();
		Add<ParticleSystem> ("HitBlood", g.transform);
		// The ragdoll's Spine holds the rigidbody stored as spine1 and the DeathBlood effect.
		var ragdoll = Obj ("Ragdoll", g.transform);
		var spine = Obj ("Spine", ragdoll.transform);
		zombie.spine1 = spine.AddComponent<Rigidbody> ();
		Add<ParticleSystem> ("DeathBlood", spine.transform);
		zombie.ragdollRoot = ragdoll.transform;
		zombie.spine = spine.transform;
		zombie.mesh = Add<Renderer> ("Mesh", g.transform).transform;
		zombie.shootLoc = Obj ("ShootLoc", g.transform, pos: new Vector3 (0, 0, 0.5f)).transform;
		zombie.Tnt = Obj ("Tnt", g.transform, active: false).transform;
		// kind runs after these defaults, so the Giant's 400 health replaces the 100.
		zombie.startHealth = 100;
		zombie.radius = 2;
		kind?.Invoke (zombie);
		return g;
	}

	static void Results ()
	{
		var cam = Obj ("Main Camera", tag: "MainCamera", pos: new Vector3 (0, 1, -10));
		cam.AddComponent<Camera> ();
		var ui = Obj ("ResultsUI");
		var counter = Obj ("Counter");
		counter.AddComponent<AudioSource> ();
		var shooter = counter.AddComponent<ZombieShooter> ();
		// Two ragdoll prefabs, each with a Hips rigidbody, plus a coin prefab with a rigidbody.
		// force is (0, 4, 2).
		shooter.zombie = new[] { Ragdoll ("FlyingZombie"), Ragdoll ("FlyingCitizen") };
		shooter.coin = Prefab ("FlyingCoin");
		shooter.coin.AddComponent<Rigidbody> ();
		shooter.force = new Vector3 (0, 4, 2);
		var count = counter.AddComponent<Counter> ();
		// Program reads the results by these label names: Kills, Coins and Waves. The Time row
		// starts hidden.
		count.killText = Label ("Kills", Obj ("KillsRow", ui.transform).transform, "0");
		count.coinText = Label ("Coins", Obj ("CoinsRow", ui.transform).transform, "0");
		count.waveText = Label ("Waves", Obj ("WavesRow", ui.transform).transform, "0");
		count.timeText = Label ("Time", Obj ("TimeRow", ui.transform, active: false).transform, "0");
		count.fallPoint = 5;
		// This Animator on ResultsUI holds the PopIn flag that Program waits for.
		count.uiAnim = ui.AddComponent<Animator> ();
		UIControl ();
	}

	static GameObject Ragdoll (string name)
	{
		GameObject g = Prefab (name);
		Obj ("Hips", g.transform).AddComponent<Rigidbody> ();
		return g;
	}
}
