/*
 * Checks what happens when the hero touches pooled pickups in level 4: the run's coin count and
 * the bank, power-up flags and their timers, and how the power-up bars stack. PickUp places an
 * item just beside the hero, enables it and waits until its CoinScript reports picked. It then
 * runs one more frame so the effects that follow a pickup have been applied. The bar test builds a
 * bare PowUI with three bars instead of loading a level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Coins, the chest and the power-ups.</summary>
public class PickupTests
{
	static CoinScript PickUp (GameObject item)
	{
		// An offset of 0.3 units along x is close enough for the pickup to register within the 3 s
		// wait.
		item.transform.position = World.Hero.transform.position + new Vector3 (0.3f, 0, 0);
		item.SetActive (true);
		var coin = item.GetComponent<CoinScript> ();
		Assert.True (World.Until (() => coin.picked, 3));
		Engine.Frame (1 / 60f);
		return coin;
	}

	[Fact]
	public void CoinsAddToTheRunAndTheBankAndDoubleUnderTheDoubler ()
	{
		World.Fresh ();
		var logic = World.ToLevel (4);
		int bank = PlayerMaker.maker.MyMoney;
		PickUp (MyObjectPool.myPool.GetCoin ());
		// A plain coin is worth 1.
		Assert.Equal (1, logic.collectedCoins);
		Advertisements.GlobalAds.progress.CoinDoubler = true;
		PickUp (MyObjectPool.myPool.GetCoinRed ());
		// With the doubler on, the red coin raises the run count from 1 to 7, a gain of 6.
		Assert.Equal (7, logic.collectedCoins);
		Vector3 size = logic.coinChest.GetComponent<CoinScript> ().chest.localScale;
		PickUp (logic.coinChest);
		// The chest then adds 10, reaching 17. The bank grows by the same 17 and the counter label
		// matches. Afterwards the chest's MoneyValue reads 15 and its x scale has grown by 0.1.
		Assert.Equal (17, logic.collectedCoins);
		Assert.Equal (bank + 17, PlayerMaker.maker.MyMoney);
		Assert.Equal ("17", World.Named<Text> ("CoinCounter").text);
		Assert.Equal (size.x + 0.1f, logic.coinChest.GetComponent<CoinScript> ().chest.localScale.x, 3);
		Assert.Equal (15, logic.coinChest.GetComponent<CoinScript> ().MoneyValue);
	}

	[Fact]
	public void PowerUpsActForTheirTime ()
	{
		World.Fresh ();
		var logic = World.ToLevel (4);
		var pool = MyObjectPool.myPool;
		var pow = World.Find<PowUI> ();
		var hero = World.Hero;

		PickUp (pool.GetXlr8 ());
		Assert.True (pow.IsFast);
		// Xlr8 doubles the hero animator's speed. The speed is back at 1 once the effect ends at
		// the bottom of this test.
		Assert.Equal (2, hero.GetComponent<Animator> ().speed);
		PickUp (pool.GetShield ());
		Assert.True (pow.IsShield && hero.transform.FindChild ("Shield").gameObject.activeSelf);
		// With the shield up, 30 damage leaves health at 100. The shield bar sits at -110 because
		// the fast bar, opened first, took the -70 slot.
		hero.TakeDamage (30, false);
		Assert.Equal (100, hero.health);
		Assert.Equal (-110, pow.shieldY);

		hero.health = 50;
		PickUp (pool.GetHealth ());
		// The health pickup adds 10, from 50 to 60.
		Assert.Equal (60, hero.health);
		hero.health = 1e6f;
		PickUp (pool.GetSloMo ());
		Assert.True (pow.IsSlow);
		// SloMo sets Time.timeScale to 0.4.
		Assert.Equal (0.4f, Time.timeScale);

		GameObject zombie = pool.GetBeard ();
		zombie.transform.position = hero.transform.position + new Vector3 (1, 0, 0);
		zombie.SetActive (true);
		PickUp (pool.GetBomb ());
		// The bomb kills a zombie standing one unit from the hero.
		Assert.True (zombie.GetComponent<RagZomControl> ().isDead);

		// This hand-built pickup is a CoinScript with specialGun set and spGunID 1. It swaps the
		// held weapon for specialWPN_1 until the swap ends, which here must happen within 30 s.
		var gun = new GameObject ("GunPickup") { tag = "Coin" };
		gun.SetActive (false);
		gun.AddComponent<CapsuleCollider> ();
		var special = gun.AddComponent<CoinScript> ();
		special.specialGun = true;
		special.spGunID = 1;
		GameObject weapon = GameObject.FindGameObjectWithTag ("RealWPN");
		PickUp (gun);
		Assert.True (logic.specialWPN_1.activeSelf && !weapon.activeSelf);
		Assert.True (World.Until (() => weapon.activeSelf, 30));
		Assert.False (logic.specialWPN_1.activeSelf);
		// By then every timed power-up has also ended.
		Assert.False (pow.IsFast || pow.IsShield || pow.IsSlow);
		Assert.Equal (1, hero.GetComponent<Animator> ().speed);
	}

	[Fact]
	public void PowerUpBarsStackAndCloseUpWhenOneEnds ()
	{
		World.Fresh ();
		PowUI pow = null;
		Engine.Build (() => {
			pow = new GameObject ("UI").AddComponent<PowUI> ();
			RectTransform Bar ()
			{
				var rect = new GameObject ("Bar").AddComponent<RectTransform> ();
				new GameObject ("Timer").AddComponent<Slider> ().transform.parent = rect.transform;
				return rect;
			}
			pow.fastRect = Bar ();
			pow.slowRect = Bar ();
			pow.shieldRect = Bar ();
			pow.slowTime = 1;
			pow.shieldTime = 2;
			pow.fastTime = 3;
		});
		// One short frame runs before the activations.
		Engine.Frame (0.01f);
		pow.ActivateSlowPow ();
		pow.ActivateShieldPow ();
		pow.ActivateFastPow ();
		// Reopening slow while it is still open keeps its slot. Bars take -70, -110 and -150 in
		// the order they were first opened.
		pow.ActivateSlowPow ();
		Assert.Equal (new[] { -70f, -110f, -150f }, new[] { pow.slowY, pow.shieldY, pow.fastY });

		// At 1.05 s slow, which lasts 1 s, has ended and the other two bars move up one slot.
		// Reopening slow then places it last, at -150.
		Engine.Run (1.05f);
		Assert.Equal (new[] { -70f, -110f }, new[] { pow.shieldY, pow.fastY });
		pow.ActivateSlowPow ();
		Assert.Equal (-150, pow.slowY);
		// At 2.05 s shield, which lasts 2 s, has ended, so fast and the reopened slow close up to
		// -70 and -110.
		Engine.Run (1);
		Assert.Equal (new[] { -70f, -110f }, new[] { pow.fastY, pow.slowY });
		// At 3.05 s both fast, which lasts 3 s, and the reopened slow have ended, and no bar is
		// counted.
		Engine.Run (1);
		Assert.Equal (0, pow.activatedPows);
	}
}
