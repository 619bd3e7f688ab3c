/*
 * Drives a mission through the host's scripted commands (clicks, taps, waits) and checks the
 * combat rules: each tower kind hurting and killing spawned enemies, the slow, frozen and burn
 * statuses, both bosses, the items and the object pools. Every test starts from Mission(),
 * directly or through OwnedMainTower. The helpers then build towers by clicking through a point's
 * options, take enemies straight from EnemySpawner at a gate, and poll conditions over frames.
 * GameData and UserData are read and changed through their singletons, so a test can set gold,
 * ownership or item counts before acting.
 */
using System;
using System.Globalization;
using System.IO;
using Gameplay;
using Gameplay.Map;
using Gameplay.Spawners;
using Unit.Bullet;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Status;
using Unit.Tower;
using UnityEngine;
using Xunit;

// Combat and items in a mission, and the rules they rest on.
public class CombatTests : HostFixture
{
	static GameData Game { get { return GameData.Instance; } }

	static UserData User { get { return UserData.Instance; } }

	// Mission 3 (nothing locked), with gold for any tower (a test's own call).
	static void Mission()
	{
		Game.MapId = 2;
		Load("Gameplay");
		// Gold is set only after half a second of frames, once the scene load (which takes effect
		// at the end of a frame) has run.
		Do("wait 0.5");
		Game.Gold = 5000;
	}

	// Builds at the point through the options: each button pressed twice (select, then build or upgrade).
	static BaseTower Build(string point, params string[] buttons)
	{
		foreach (string b in buttons)
			Do("click " + point, "click " + b, "click " + b, "wait 1.2");
		return Find<TowerPointController>(point).tower;
	}

	// An enemy as GameplayManager spawns it, at its gate.
	static EnemyController Spawn(int id, int gate = 0)
	{
		// Gate 1 is used below to put an enemy on a different gate from one at gate 0.
		EnemyController e = EnemySpawner.Instance.GetEnemy(id);
		e.Init(gate);
		return e;
	}

	// Runs frames until the condition holds (at most the given seconds).
	static bool Within(float seconds, Func<bool> condition)
	{
		// The condition is checked before every 0.25-second step and once more after the loop, so
		// a condition met on the last step still counts. For example, 1.5 seconds allows at most 6
		// waits.
		for (float t = 0; t < seconds && !condition(); t += 0.25f)
			Do("wait 0.25");
		return condition();
	}

	static bool Hurt(EnemyController e)
	{
		// Only health below the total counts, so an enemy healed back to full reads as unhurt.
		return e.currentHealthPoint < e.totalHealthPoint;
	}

	static T Status<T>(EnemyController e) where T : BaseStatus
	{
		// This returns the first status that is a T, subclasses included, or null if there is
		// none. Because FrozenStatus is cast to SlowStatus in Slow(), Status<SlowStatus> also
		// finds a freeze.
		foreach (BaseStatus s in e.status)
			if (s is T)
				return (T)s;
		return null;
	}

	// Each tower kind, placed through the options, hurts the enemies passing by and kills them for their gold.
	[Theory]
	[InlineData(typeof(ArcherTower), "Build1")]
	[InlineData(typeof(ArcherTower), "Build1", "Upgrade", "Upgrade", "Upgrade2")]
	[InlineData(typeof(LightingTower), "Build3")]
	[InlineData(typeof(ChainLightingTower), "Build3", "Upgrade", "Upgrade", "Upgrade1")]
	[InlineData(typeof(ZapTower), "Build3", "Upgrade", "Upgrade", "Upgrade2")]
	[InlineData(typeof(SlowTower), "Build4")]
	[InlineData(typeof(SlowTower), "Build4", "Upgrade", "Upgrade", "Upgrade1")]
	[InlineData(typeof(SlowTower), "Build4", "Upgrade", "Upgrade", "Upgrade2")]
	public void EachTowerKindHurtsAndKills(Type kind, params string[] buttons)
	{
		Mission();
		BaseTower t = Build("TowerPoint2", buttons);
		Assert.IsType(kind, t);
		// Kills and gold are taken after the build, so the tower's cost is already paid.
		int kills = User.EnemyKilled, gold = Game.Gold;
		EnemyController e = Spawn(0);
		Assert.True(Within(10, () => Hurt(e)));
		Assert.True(Within(12, () => User.EnemyKilled > kills));
		// The gold rises by exactly the bounty of enemy 0, which is 8.
		Assert.Equal(gold + 8, Game.Gold);
	}

	// Liquid: slow bullets hurt and slow a few enemies once each (a hit one leaves its sight); oil slows a group.
	[Fact]
	public void LiquidTowerSlowsWithBulletsAndOil()
	{
		Mission();
		Assert.IsType<LiquidTower>(Build("TowerPoint2", "Build2", "Upgrade", "Upgrade", "Upgrade1"));
		EnemyController a = Spawn(1), b = Spawn(1);
		Assert.True(Within(10, () => Hurt(a) && Status<SlowStatus>(a) != null));
		// A slowScale of 0.5 leaves half the speed (speed = originSpeed * (1 - slowScale), as the
		// 0.4 → 0.6 case below shows).
		Assert.Equal(a.originSpeed * 0.5f, a.speed, 3);
		Assert.True(Within(3, () => Hurt(b)));
		Assert.True(Within(4, () => Status<SlowStatus>(a) == null));
		Assert.Equal(a.originSpeed, a.speed);
		// Sell is clicked twice, as the build buttons are, which frees the point for the other
		// upgrade path.
		Do("click TowerPoint2", "click Sell", "click Sell");
		Build("TowerPoint2", "Build2", "Upgrade", "Upgrade", "Upgrade2");
		EnemyController c = Spawn(1);
		Assert.True(Within(10, () => Status<SlowStatus>(c) != null));
		// The oil slows the enemy without damage, unlike the bullets of the first path.
		Assert.False(Hurt(c));
		Assert.Equal(c.originSpeed * 0.6f, c.speed, 3);
	}

	// A main tower the player owns (a test's own call) is built on the main tower point.
	static T OwnedMainTower<T>(int id) where T : MainTower
	{
		Mission();
		// Ownership flags sit at even indexes: id 0 uses index 0, and id 3 uses index 6. The build
		// buttons count from 1.
		User.pTowerData[id * 2] = true;
		return Assert.IsType<T>(Build("MainTowerPoint", "Build" + (id + 1)));
	}

	static void Mode(int function)
	{
		// A main function button is pressed twice, as a build button is, to switch the tower's
		// mode.
		Do("click MainTowerPoint", "click MainFunction" + function, "click MainFunction" + function);
	}

	[Fact]
	public void MainTowerNotOwnedStaysLocked()
	{
		Mission();
		// Without ownership, Build1 leads to ShopPopup being among what show reports, and no tower
		// is placed.
		Assert.Contains("ShopPopup", Do("click MainTowerPoint", "click Build1", "show"));
		Assert.Null(Find<TowerPointController>("MainTowerPoint").tower);
	}

	[Fact]
	public void RaTowerShootsAndItsPhoenixBurns()
	{
		OwnedMainTower<RaTower>(0);
		int kills = User.EnemyKilled;
		EnemyController e = Spawn(1);
		Assert.True(Within(30, () => Status<BurnStatus>(e) != null));
		float health = e.currentHealthPoint;
		// Once the burn is on, health must drop again within 1.5 seconds.
		Assert.True(Within(1.5f, () => e.currentHealthPoint < health));
		Assert.True(Within(20, () => User.EnemyKilled > kills));
	}

	// A hit enemy leaves the Alchemy tower's sight (as with the liquid tower): the next one meets the frozen bullets.
	[Fact]
	public void AlchemyTowerSlowsThenFreezes()
	{
		OwnedMainTower<AlchemyTower>(1);
		EnemyController e = Spawn(1);
		Assert.True(Within(30, () => Hurt(e) && Status<SlowStatus>(e) != null));
		Assert.Equal(e.originSpeed * 0.6f, e.speed, 3);
		// In mode 1 the next enemy is frozen rather than slowed: its speed is 0 until the freeze
		// ends.
		Mode(1);
		e = Spawn(1);
		Assert.True(Within(30, () => Status<FrozenStatus>(e) != null));
		Assert.Equal(0f, e.speed);
		Assert.True(Within(2, () => Status<FrozenStatus>(e) == null));
		Assert.Equal(e.originSpeed, e.speed);
	}

	[Fact]
	public void ThunderTowerStrikesAndDischarges()
	{
		ThunderTower t = OwnedMainTower<ThunderTower>(2);
		EnemyController e = Spawn(1);
		Assert.True(Within(30, () => Hurt(e)));
		// Lightning 0 is active just after the first hit and goes inactive within 3 seconds.
		Assert.True(t.myBullet.myComponent[0].gameObject.activeSelf);
		Assert.True(Within(3, () => !t.myBullet.myComponent[0].gameObject.activeSelf));
		// The next map's main tower point is mirrored: the pooled tower's lightnings start from it there.
		Game.CurrentHealth = 1;
		GameplayManager.Instance.OnEnemyCompletedMission();
		Do("click Next", "wait 2");
		t = Assert.IsType<ThunderTower>(Build("MainTowerPoint", "Build3"));
		Spawn(1);
		Assert.True(Within(30, () => t.myBullet.myComponent[0].gameObject.activeSelf));
		// The lightning must start within 2 units of the new tower, not at the old map's point.
		Assert.InRange(Vector3.Distance(t.myBullet.myComponent[0].transform.position, t.transform.position), 0f, 2f);
	}

	[Fact]
	public void AutobotTowerMinesOctobotsTrapsAndSentinels()
	{
		AutobotTower t = OwnedMainTower<AutobotTower>(3);
		// For each of modes 0 to 3, two enemies are sent 2.5 seconds apart. The wait for no active
		// enemies is not asserted; it only clears the map before the next mode.
		for (int mode = 0; mode < 4; mode++)
		{
			Mode(mode);
			EnemyController a = Spawn(1);
			Do("wait 2.5");
			EnemyController b = Spawn(1);
			Assert.True(Within(40, () => Hurt(a) || Hurt(b)), "mode " + mode);
			Within(40, () => Game.NumberOfEnemyActive == 0);
		}
		// MainFunction4 is clicked once, and the tap then places the flag at the tapped world
		// point (3, -2).
		Do("click MainTowerPoint", "click MainFunction4", "tap 3 -2");
		Assert.Equal(3f, t.flag.transform.position.x, 3);
		Assert.Equal(-2f, t.flag.transform.position.y, 3);
	}

	[Fact]
	public void Boss1HealsTheEnemies()
	{
		Mission();
		EnemyController boss = Spawn(8), e = Spawn(2);
		Do("wait 0.1");
		// The short wait before the damage lets both enemies start. After 300 damage the boss must
		// stop, heal, and move on.
		e.TakeDamage(300);
		Assert.True(Within(6, () => !boss.isMoving));
		Assert.True(Within(1, () => e.currentHealthPoint > 200));
		// The healed health is checked exactly: enemy 2 ends at 300.
		Assert.Equal(300f, e.currentHealthPoint);
		Assert.True(Within(1, () => boss.isMoving));
	}

	[Fact]
	public void Boss2WebsATowerForAWhile()
	{
		Mission();
		BaseTower t = Build("TowerPoint2", "Build1");
		Spawn(9);
		// The boss's web disables the tower within 20 seconds, and the tower recovers within 4.5
		// seconds.
		Assert.True(Within(20, () => t.isDisable));
		Assert.True(Within(4.5f, () => !t.isDisable));
	}

	// Selects the item in the item bar and taps the map at the point.
	static void UseItem(int id, Vector3 at)
	{
		// InvariantCulture keeps a '.' decimal point in the tap command whatever the machine's
		// locale, giving for example "tap 1.5 -2".
		Do("click MoreItem", "click UseItem" + id, string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y));
	}

	string ItemFile()
	{
		// The second line of the saved item file holds the item counts, separated by '@'.
		return File.ReadAllLines(Path.Combine(Data, "item.txt"))[1];
	}

	[Fact]
	public void MeteorsFallWhereTapped()
	{
		Mission();
		EnemyController e = Spawn(1);
		Do("wait 3");
		int left = User.UserItemData.quantityOfItem[0];
		UseItem(0, e.transform.position);
		Assert.Equal(left - 1, User.UserItemData.quantityOfItem[0]);
		// The meteor count is the first field of the saved line.
		Assert.StartsWith(left - 1 + "@", ItemFile());
		Assert.Equal(1, User.MeteorUsed);
		Assert.True(Within(2, () => Hurt(e)));
	}

	[Fact]
	public void FrozenItemFreezesTheEnemiesThere()
	{
		Mission();
		EnemyController e = Spawn(1), far = Spawn(1, 1);
		Do("wait 3");
		int left = User.UserItemData.quantityOfItem[1];
		UseItem(1, e.transform.position);
		// The freeze is checked with no wait, so it applies at the tap. The enemy from the other
		// gate keeps its speed.
		Assert.NotNull(Status<FrozenStatus>(e));
		Assert.Equal(0f, e.speed);
		Assert.Equal(far.originSpeed, far.speed);
		Assert.Equal(left - 1, User.UserItemData.quantityOfItem[1]);
		// The frozen count is saved as the field followed by "@5@5@5@".
		Assert.EndsWith("@" + (left - 1) + "@5@5@5@", ItemFile());
		Assert.True(Within(4, () => e.speed == e.originSpeed));
	}

	[Fact]
	public void WithNoneLeftTheShopOpens()
	{
		Mission();
		User.UserItemData.quantityOfItem[0] = 0;
		Assert.Contains("ShopPopup", Do("click MoreItem", "click UseItem0", "show"));
	}

	// As the slow bullets, oil and frozen item give a slow: the status prefab's scale against the one on the enemy.
	static SlowStatus Slow(EnemyController e, int id, float scale, int shatter = 0)
	{
		// Status id 0 gives a slow and id 1 a freeze, each lasting 1 second here. The tests below
		// pass a chanceToBeBroken of 100 or 0.
		SlowStatus s = (SlowStatus)StatusSpawner.Instance.GetStatus(id);
		s.timeOfEffect = 1f;
		s.slowScale = scale;
		s.myHost = e;
		if (s is FrozenStatus)
			((FrozenStatus)s).chanceToBeBroken = shatter;
		s.Init();
		return s;
	}

	[Fact]
	public void SlowReplacesOnlyAWeakerSlow()
	{
		Mission();
		EnemyController weak = Spawn(1), strong = Spawn(1, 1);
		Slow(weak, 0, 0.3f);
		Slow(strong, 0, 0.8f);
		foreach (EnemyController e in new[] { weak, strong })
		{
			BaseExplosion oil = ExplosionSpawner.Instance.GetExplosion(1);
			// Explosion 1 is the oil. Each one is placed on an enemy, so each enemy meets one oil.
			oil.Init(0f, 1f);
			oil.gameObject.SetActive(true);
			oil.transform.position = e.transform.position;
		}
		Do("wait 0.1");
		// The oil's 0.4 replaces the weaker 0.3, and the enemy keeps one status, not two: speed is
		// 1 - 0.4 = 0.6 of the origin speed. On the other enemy, the stronger 0.8 stays.
		Assert.Equal(0.4f, Assert.Single(weak.status).GetComponent<SlowStatus>().slowScale);
		Assert.Equal(weak.originSpeed * 0.6f, weak.speed, 3);
		Assert.Equal(0.8f, Assert.Single(strong.status).GetComponent<SlowStatus>().slowScale);
		Assert.True(Within(2.5f, () => weak.speed == weak.originSpeed && strong.speed == strong.originSpeed));
	}

	[Fact]
	public void FrozenEnemyMayShatterOnDefrosting()
	{
		Mission();
		EnemyController a = Spawn(1), b = Spawn(1, 1);
		int kills = User.EnemyKilled;
		// A slowScale of 1 freezes outright (speed 0). A chance of 100 makes the first enemy
		// shatter when the 1-second freeze ends, and 0 lets the second recover.
		Slow(a, 1, 1f, 100);
		Slow(b, 1, 1f, 0);
		Assert.Equal(0f, a.speed);
		Do("wait 1.1");
		Assert.Equal(EnemyController.AnimationState.Die, a.animationState);
		Assert.Equal(b.originSpeed, b.speed);
		// The kill is counted only after the die animation, within 2.5 seconds.
		Assert.True(Within(2.5f, () => User.EnemyKilled == kills + 1));
	}

	[Fact]
	public void GroundTowersLetFlyingEnemiesPass()
	{
		Mission();
		// Build4 gives a SlowTower, which in 12 seconds leaves enemy 3 unhurt. Build1 gives an
		// ArcherTower, which hits it.
		Build("TowerPoint2", "Build4");
		EnemyController bat = Spawn(3);
		Do("wait 12");
		Assert.False(Hurt(bat));
		Do("click TowerPoint2", "click Sell", "click Sell");
		Build("TowerPoint2", "Build1");
		bat = Spawn(3);
		Assert.True(Within(10, () => Hurt(bat)));
	}

	[Fact]
	public void PoolsReuseWhatWasPushed()
	{
		Mission();
		BulletSpawner bullets = BulletSpawner.Instance;
		BaseBullet a = bullets.GetBullet(0);
		bullets.PushBullet(a);
		Assert.False(a.gameObject.activeSelf);
		// A pushed bullet is not handed out again at once, only after about a second. Enemies and
		// towers come back straight away.
		Assert.NotSame(a, bullets.GetBullet(0));
		Do("wait 1.1");
		Assert.Same(a, bullets.GetBullet(0));
		EnemyController e = Spawn(0);
		EnemySpawner.Instance.PushEnemy(e);
		Assert.Same(e, Spawn(0));
		BaseTower t = TowerSpawner.Instance.GetTower(2, 3, 1);
		TowerSpawner.Instance.PushTower(t);
		Assert.Same(t, TowerSpawner.Instance.GetTower(2, 3, 1));
	}
}
