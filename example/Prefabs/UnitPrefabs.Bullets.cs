/*
 * Builds the bullet prefabs, each stored under the Bullet path for its id. Bullet<T> hands Make
 * that path, sets the component's id and then runs a per-type lambda. The lambda fills that
 * bullet's fields and adds its colliders, animators and child points. The shared explosion
 * (Explosion 0) and slow status (Status 0) are fetched once and reused by several ids. Some
 * prefabs feed others through the component that Bullet<T> returns, which fixes their order: the
 * BotArm goes into both PullBots and the SpikeTrap into the Driller. AddPhoenix and AddEllipse
 * instead build parts directly under a given tower object.
 */
using Constant;
using Unit.Bullet;
using Unit.Explosion;
using Unit.Tower;
using UnityEngine;

// The bullet prefabs (BaseBullet.id = the Bullet path's id): what the towers and items fire. The AudioSources their
// Awake looks for come with Host.Add, which fills such fields.
public static partial class UnitPrefabs
{
	static void RegisterBullets()
	{
		BaseExplosion blast = Host.Prefab<BaseExplosion>(PrefabPath.Explosion(0));
		SlowStatus slow = Host.Prefab<SlowStatus>(PrefabPath.Status(0));
		Bullet<Arrow>(0, (go, b) => ArrowParts(go, b));
		Bullet<SlowArrow>(1, (go, b) =>
		{
			ArrowParts(go, b);
			b.mySlowStatus = slow;
		});
		Bullet<SlowBullet>(2, (go, b) =>
		{
			b.mySlowStatus = slow;
			Circle(go, 0.2f);
		});
		Bullet<OilBullet>(3, (go, b) => b.explosion = Host.Prefab<OilExplosion>(PrefabPath.Explosion(1)));
		Bullet<Bomb>(4, (go, b) => b.myExplosion = blast);
		Bullet<Rocket>(5, (go, b) =>
		{
			b.speed = 6f;
			b.RandomMagnitude = 0.6f;
			b.numOfPoint = 5;
			b.myExplode = blast;
		});
		// The arm is built before ids 6 and 11 because both PullBot variants take this returned
		// component as their myArm.
		BotArm arm = Bullet<BotArm>(7, (go, b) =>
		{
			b.hand = Child(go, "Hand");
			b.arm = Line(go);
			b.speed = 6f;
		});
		// The two PullBot ids differ only in damage and pull count: 30 and 3 here, 50 and 4 for id
		// 11.
		Bullet<PullBot>(6, (go, b) => PullBotParts(go, b, arm, blast, 30f, 3));
		Bullet<StraightBullet>(8, (go, b) =>
		{
			go.layer = Host.BulletLayer;
			b.speed = 8f;
			Circle(go, 0.2f);
			Host.Add<TrailRenderer>(go);
		});
		Bullet<FrozenBullet>(9, (go, b) =>
		{
			b.mySlowStatus = Host.Prefab<FrozenStatus>(PrefabPath.Status(1));
			Circle(go, 0.2f);
		});
		Bullet<Mine>(10, (go, b) =>
		{
			b.myExplosion = blast;
			b.myAnim = Anim(go, "fly", 0.7f, "ChangeLayer");
			b.smallMine = new Transform[4];
			for (int i = 0; i < 4; i++)
				b.smallMine[i] = Child(go, "Mine" + i, i % 2 == 0 ? -0.3f : 0.3f, i < 2 ? -0.3f : 0.3f).transform;
			Circle(go, 0.5f);
		});
		Bullet<PullBot>(11, (go, b) => PullBotParts(go, b, arm, blast, 50f, 4));
		SpikeTrap spike = Bullet<SpikeTrap>(13, (go, b) =>
		{
			// The spike clip loops while the trap is up: four hits a second.
			b.myAnim = Host.Add<Animator>(go);
			// Events run from 0.25 s (i=1) to 10 s (i=40) into the "spike" state, each sending
			// DealDamage.
			for (int i = 1; i <= 40; i++)
				b.myAnim.AddEvent("spike", i * 0.25f, "DealDamage");
			b.damage = 15f;
			b.duration = 5f;
			Circle(go, 0.8f);
		});
		Bullet<Driller>(12, (go, b) =>
		{
			// spike is the SpikeTrap built just above, which is why id 13 is registered ahead of
			// id 12.
			b.mySpike = spike;
			b.myAnim = Anim(go, "setup", 0.5f, "CreateSpikeTrap");
		});
		Bullet<SentinelBot>(14, (go, b) =>
		{
			b.mySight = Circle(go, 1.5f);
			b.myAnim = Anim(go, "fly", 0.7f, "AfterSetup");
			// detectRange matches the 1.5 radius of the sight circle added above.
			b.detectRange = 1.5f;
			b.explodeRange = 1f;
			b.speed = 2.5f;
			b.walkSpeed = 0.5f;
			b.closeDistance = 0.2f;
			b.myExplode = blast;
		});
		Bullet<Meteor>(15, (go, b) =>
		{
			b.myRender = Host.Add<SpriteRenderer>(go);
			b.myParticle = Host.Add<ParticleSystem>(go);
			b.myExplode = Host.Prefab<BaseExplosion>(PrefabPath.Explosion(3));
		});
	}

	static T Bullet<T>(int id, System.Action<GameObject, T> build) where T : BaseBullet
	{
		return Make<T>(PrefabPath.Bullet(id), 0, (go, b) =>
		{
			// The id is set before build runs, so the per-type lambda already sees it.
			b.id = id;
			build(go, b);
		});
	}

	static void ArrowParts(GameObject go, Arrow b)
	{
		b.ant = 0.5f;
		b.mySprite = Host.Add<SpriteRenderer>(go);
		Circle(go, 0.2f);
	}

	static void PullBotParts(GameObject go, PullBot b, BotArm arm, BaseExplosion blast, float damage, int pull)
	{
		b.myArm = arm;
		b.myAnim = Anim(go, "setup", 0.5f, "OnFinishingSetup");
		b.armPos = new[] { Child(go, "ArmLeft", -0.3f).transform, Child(go, "ArmUp", 0, 0.3f).transform, Child(go, "ArmRight", 0.3f).transform };
		b.myExplode = blast;
		b.damage = damage;
		b.maxNumOfEnemyPull = pull;
		Circle(go, 1.5f);
	}

	// The Ra tower's phoenix: a child of the tower that strikes through the enemies in sight and sets them burning.
	static Phoenix AddPhoenix(GameObject tower, BaseTower t)
	{
		GameObject go = Child(tower, "Phoenix", 0, 1.2f);
		go.layer = Host.BulletLayer;
		Phoenix p = Host.Add<Phoenix>(go);
		p.id = PhoenixId;
		p.myTower = t;
		p.speed = 8f;
		p.myBurnStatus = Host.Prefab<BurnStatus>(PrefabPath.Status(2));
		p.myAnimator = Host.Add<Animator>(go);
		Host.Add<TrailRenderer>(go);
		Circle(go, 0.4f);
		return p;
	}

	// The Thunder tower's skill: lightnings that fly out from the tower on an ellipse.
	static ElipseBullet AddEllipse(GameObject tower, float damage)
	{
		GameObject go = Child(tower, "Ellipse");
		ElipseBullet e = Host.Add<ElipseBullet>(go);
		e.id = EllipseId;
		e.damage = damage;
		e.speed = 3f;
		e.timeLive = 1.2f;
		e.myComponent = new ElipseLightingComponent[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight angles 45 degrees apart; x = cos a and y = 0.6 sin a put the lightnings on an
			// ellipse one unit wide and 0.6 tall. For example, i=2 gives (0, 0.6) and i=4 gives
			// (-1, 0).
			float a = i * Mathf.PI / 4f;
			GameObject c = Child(go, "Lighting" + i, Mathf.Cos(a), Mathf.Sin(a) * 0.6f, false);
			c.layer = Host.BulletLayer;
			e.myComponent[i] = Host.Add<ElipseLightingComponent>(c);
			e.myComponent[i].myParent = e;
			Circle(c, 0.3f);
		}
		return e;
	}
}
