/*
 * Registers a builder for every unit prefab path and links the prefabs to one another. Make wraps
 * EngineHost.Prefab: it sets the layer and adds the main component before the type's build step
 * runs. Small helpers add trigger circles, children, Animators with clip events, line renderers
 * and blank sprites. Register runs each group after the groups whose prefabs its builders load
 * through Host.Prefab. It then builds one UnitParameterManager as an asset and runs it, so the
 * prefabs carry the data files' values.
 */
using System;
using System.Reflection;
using Constant;
using Unit.Bullet;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Item;
using Unit.Status;
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;

// The unit prefabs under Constant.PrefabPath: towers of every id/level/branch, main towers, enemies, bullets,
// explosions, statuses and items, with their inspector values, references and animation events.
public static partial class UnitPrefabs
{
	// Explosion ids: 0 blast, 1 oil, 2 spark (no damage), 3 meteor blast. Status ids: 0 slow, 1 frozen, 2 burn, 3 web.
	// Bullet ids: see RegisterBullets; 16 and 17 are the Ra tower's phoenix and the Thunder tower's ellipse (children).
	const int PhoenixId = 16, EllipseId = 17;

	public static void Register()
	{
		RegisterStatuses();
		RegisterExplosions();
		RegisterBullets();
		RegisterItems();
		RegisterEnemies();
		RegisterTowers();
		RegisterMainTowers();
		// The inspector values are the data files' (as UnitParameterManager reads them in; main towers: the first map's),
		// for what is shown or pooled before a scene's UnitParameterManager starts.
		UnitParameterManager m = EngineHost.Asset(() => AddParameterManager(Host.Go("UnitParameterManager")));
		// Start is non-public, so it is found and run through reflection instead of waiting for a
		// scene to start it.
		typeof(UnitParameterManager).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, null);
		m.ReadMainTowerData();
	}

	// The scenes' UnitParameterManager with its data files and prefab lists (rows in the CSV order).
	public static UnitParameterManager AddParameterManager(GameObject go)
	{
		UnitParameterManager m = Host.Add<UnitParameterManager>(go);
		// Four tower ids; for each, the five regular rows and a one-entry main tower array holding
		// the level 5, branch 1 prefab.
		m.AllTowers = new TowerData[4];
		m.mainTower = new TowerData[4];
		for (int i = 0; i < 4; i++)
		{
			m.AllTowers[i] = new TowerData { csvData = Csv("Data/Tower" + i), tower = Rows(i) };
			m.mainTower[i] = new TowerData { csvData = Csv("Data/MainTower" + i), tower = new[] { Host.Prefab<BaseTower>(PrefabPath.Tower(i, 5, 1)) } };
		}
		// Ids 0 to 9: the eight enemy sizes, then the two bosses.
		EnemyController[] enemies = new EnemyController[10];
		for (int i = 0; i < enemies.Length; i++)
			enemies[i] = Host.Prefab<EnemyController>(PrefabPath.Enemy(i));
		m.AllEnemy = new[] { new EnemyData { csvData = Csv("Data/Enemy"), enemy = enemies } };
		// Items 0 (meteor) and 1 (frozen).
		m.AllItem = new ItemVariable { csvData = Csv("Data/Item"), item = new[] { Host.Prefab<BaseItem>(PrefabPath.Item(0)), Host.Prefab<BaseItem>(PrefabPath.Item(1)) } };
		return m;
	}

	static TextAsset Csv(string path)
	{
		return (TextAsset)Resources.Load(path);
	}

	// A tower id's prefabs in its CSV's row order: levels 0-2 of branch 0, then level 3 of branches 1 and 2.
	static BaseTower[] Rows(int id)
	{
		BaseTower[] rows = new BaseTower[5];
		// For j = 0 to 4 this gives (level, branch) = (0,0), (1,0), (2,0), (3,1), (3,2).
		for (int j = 0; j < 5; j++)
			rows[j] = Host.Prefab<BaseTower>(PrefabPath.Tower(id, Math.Min(j, 3), Math.Max(j - 2, 0)));
		return rows;
	}

	/// <summary>
	/// The layer is set and the main component added before build, so build can use both; the
	/// helper assigns made inside the builder.
	/// </summary>
	static T Make<T>(string path, int layer, Action<GameObject, T> build) where T : Component
	{
		T made = null;
		EngineHost.Prefab(path, go =>
		{
			go.layer = layer;
			made = Host.Add<T>(go);
			build(go, made);
		});
		return made;
	}

	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = Host.Go(name, parent.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Circles are always triggers, so overlaps are reported but nothing is pushed apart.
	/// </summary>
	static CircleCollider2D Circle(GameObject go, float radius, bool enabled = true)
	{
		CircleCollider2D c = Host.Add<CircleCollider2D>(go);
		c.radius = radius;
		c.isTrigger = true;
		c.enabled = enabled;
		return c;
	}

	// An Animator whose clips send events: triples of state, time, function.
	static Animator Anim(GameObject go, params object[] events)
	{
		Animator a = Host.Add<Animator>(go);
		// A flat list of triples, such as ("fire down", 0.2f, "FireDown", "fire up", 0.2f,
		// "FireUp") for two events. Convert.ToSingle accepts a boxed int time as well as a float.
		for (int i = 0; i < events.Length; i += 3)
			a.AddEvent((string)events[i], Convert.ToSingle(events[i + 1]), (string)events[i + 2]);
		return a;
	}

	static LineRenderer Line(GameObject go)
	{
		LineRenderer l = Host.Add<LineRenderer>(go);
		// Two vertices, one start and one end; it stays disabled until the tower draws.
		l.SetVertexCount(2);
		l.enabled = false;
		return l;
	}

	static Sprite[] Sprites(int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++)
			s[i] = new Sprite();
		return s;
	}

	static void RegisterStatuses()
	{
		// Statuses sit on layer 0, which Boot's matrix lets meet nothing. Slow and frozen share
		// the "slow" tag.
		Make<SlowStatus>(PrefabPath.Status(0), 0, (go, s) =>
		{
			go.tag = "slow";
			s.id = 0;
			s.slowScale = 0.5f;
			s.slowColor = new Color(0.5f, 0.7f, 1f);
			s.myAnim = Host.Add<Animator>(go);
		});
		Make<FrozenStatus>(PrefabPath.Status(1), 0, (go, s) =>
		{
			go.tag = "slow";
			s.id = 1;
			s.slowScale = 1f;
			s.slowColor = new Color(0.6f, 0.9f, 1f);
			// The "break" clip calls Expire2 at 0.3.
			s.myAnim = Anim(go, "break", 0.3f, "Expire2");
		});
		Make<BurnStatus>(PrefabPath.Status(2), 0, (go, s) =>
		{
			s.id = 2;
			s.damPerSec = 10;
		});
		// Burn and web get no Animator from these builders.
		Make<WebStatus>(PrefabPath.Status(3), 0, (go, s) => s.id = 3);
	}

	static void RegisterExplosions()
	{
		// Blast, oil and meteor blast are on the bullet layer, so they meet enemies. The spark, id
		// 2, is on layer 0 and meets nothing.
		Explosion<BaseExplosion>(0, Host.BulletLayer, 0.5f, false);
		Explosion<OilExplosion>(1, Host.BulletLayer, 3f, true, e =>
		{
			e.slowStatus = Host.Prefab<SlowStatus>(PrefabPath.Status(0));
			e.timeSlow = 2f;
			e.slowScale = 0.4f;
		});
		Explosion<BaseExplosion>(2, 0, 0.3f, false);
		Explosion<BaseExplosion>(3, Host.BulletLayer, 0.6f, false);
	}

	static void Explosion<T>(int id, int layer, float life, bool colliderOn, Action<T> build = null) where T : BaseExplosion
	{
		Make<T>(PrefabPath.Explosion(id), layer, (go, e) =>
		{
			e.id = id;
			e.timeLife = life;
			// A radius 1 trigger; only the oil explosion starts with it enabled.
			e.circleCollider = Circle(go, 1f, colliderOn);
			e.myAnimator = Host.Add<Animator>(go);
			if (build != null)
				build(e);
		});
	}

	static void RegisterItems()
	{
		Make<MeteorItem>(PrefabPath.Item(0), 0, (go, i) =>
		{
			i.id = 0;
			// The meteor item drops bullet 15 prefabs.
			i.myMeteor = Host.Prefab<Meteor>(PrefabPath.Bullet(15));
			i.myRenderer = Host.Add<SpriteRenderer>(go);
			i.numOfMeteor = 5;
			i.damage = 100;
			i.radius = 1.5f;
		});
		// Unlike the meteor, the frozen item is on the bullet layer, and its 1.5 trigger circle
		// lets it overlap enemies.
		Make<FrozenItem>(PrefabPath.Item(1), Host.BulletLayer, (go, i) =>
		{
			i.id = 1;
			i.myStatus = Host.Prefab<FrozenStatus>(PrefabPath.Status(1));
			i.duration = 3f;
			i.slowScale = 1f;
			i.myAnim = Anim(go, "item_freeze", 1f, "OnFinishAnim");
			i.myPS = Host.Add<ParticleSystem>(go);
			Circle(go, 1.5f);
		});
	}

	static void RegisterEnemies()
	{
		// Array order gives ids 0 to 7, so the Bird is id 3, the only one typed FLY.
		EnemyController.EnemySize[] sizes = { EnemyController.EnemySize.Small, EnemyController.EnemySize.Normal,
			EnemyController.EnemySize.Large, EnemyController.EnemySize.Bird, EnemyController.EnemySize.Spider,
			EnemyController.EnemySize.Enemy0, EnemyController.EnemySize.Enemy2, EnemyController.EnemySize.Enemy3 };
		for (int i = 0; i < sizes.Length; i++)
			Enemy<EnemyController>(i, sizes[i]);
		// The buff clip calls Buff halfway and RestoreMovement at its end.
		Enemy<Boss1>(8, EnemyController.EnemySize.Boss, (go, b) =>
		{
			b.timeActiveSkill = 8f;
			b.healAmount = 0.2f;
			b.buffEffect = Host.Add<Animator>(Child(go, "BuffEffect"));
			b.animator.AddEvent("buff", 0.5f, "Buff");
			b.animator.AddEvent("buff", 1f, "RestoreMovement");
		});
		Enemy<Boss2>(9, EnemyController.EnemySize.Boss, (go, b) =>
		{
			// Boss2 is on the enemy layer, so this circle meets tower bodies (the web in the layer
			// comment).
			b.range = Circle(go, 1.5f);
			b.web = Host.Prefab<WebStatus>(PrefabPath.Status(3));
			b.duration = 4f;
			b.cooldown = 8f;
			// Each of the four attack clips restores movement at 0.8.
			foreach (string s in new[] { "attack_left", "attack_up", "attack_right", "attack_down" })
				b.animator.AddEvent(s, 0.8f, "RestoreMovement");
		});
	}

	static void Enemy<T>(int id, EnemyController.EnemySize size, Action<GameObject, T> build = null) where T : EnemyController
	{
		Make<T>(PrefabPath.Enemy(id), Host.EnemyLayer, (go, e) =>
		{
			go.tag = Tag.Enemy;
			e.id = id;
			e.enemySize = size;
			e.MY_TYPE = size == EnemyController.EnemySize.Bird ? EnemyController.ENEMY_TYPE.FLY : EnemyController.ENEMY_TYPE.NORMAL;
			// A 0.3 body trigger; the effect point, health bar and gem text sit 0.3, 0.6 and 0.8
			// above it.
			Circle(go, 0.3f);
			e.effectPoint = Child(go, "EffectPoint", 0, 0.3f).transform;
			e.healthBar = Host.Add<Image>(Child(go, "HealthBar", 0, 0.6f));
			GameObject gem = Child(go, "GemText", 0, 0.8f);
			e.gemText = Host.Add<Text>(gem);
			// The gem text starts hidden.
			e.gemText.enabled = false;
			e.textAnim = Host.Add<Animator>(gem);
			e.myRenderer = Host.Add<SpriteRenderer>(go);
			e.animator = Host.Add<Animator>(go);
			// build runs last, so the boss builders can add events to the Animator set above.
			if (build != null)
				build(go, e);
		});
	}

	static void RegisterTowers()
	{
		string[] slowEvents = { "OnAttack", "OnAttack2", "OnAttack3" };
		for (int j = 0; j < 5; j++)
		{
			// The same (level, branch) mapping as Rows; each pass registers one prefab for each of
			// the four tower ids.
			int level = Math.Min(j, 3), branch = Math.Max(j - 2, 0);
			Tower<ArcherTower>(0, level, branch, (go, t) =>
			{
				t.myAnimator = Host.Add<Animator>(go);
				t.myArcher = new Archer[2];
				for (int i = 0; i < 2; i++)
				{
					GameObject a = Child(go, "Archer" + i, i * 0.4f - 0.2f, 0.5f);
					Archer archer = t.myArcher[i] = Host.Add<Archer>(a);
					archer.myTower = t;
					// Branch 2 archers shoot bullet 1; all others shoot bullet 0.
					archer.myArrow = Host.Prefab<Arrow>(PrefabPath.Bullet(branch == 2 ? 1 : 0));
					archer.myAnimator = Anim(a, "fire down", 0.2f, "FireDown", "fire up", 0.2f, "FireUp");
					archer.fireDownPoint = Child(a, "FireDownPoint", 0, -0.1f).transform;
					archer.fireUpPoint = Child(a, "FireUpPoint", 0, 0.3f).transform;
				}
			});
			Tower<LiquidTower>(1, level, branch, (go, t) =>
			{
				t.myAnimator = Anim(go, "attack", 0.3f, branch == 2 ? "OnAttack3" : "OnAttack2");
				t.myBullet = Host.Prefab<BaseBullet>(PrefabPath.Bullet(branch == 2 ? 3 : 2));
				t.firePoint = FirePoint(go);
				// Branch 1 hits 3 targets; otherwise it is 1 + level / 2, so levels 0 and 1 give
				// 1, and levels 2 and 3 give 2.
				t.numOfTarget = branch == 1 ? 3 : 1 + level / 2;
			});
			// Tower 2's class depends on branch: Lighting for levels 0 to 2, ChainLighting for
			// (3,1), Zap for (3,2).
			if (branch == 0)
				Tower<LightingTower>(2, level, branch, (go, t) => Lighting(go, t, "attack", 0.2f, "OnAttack"));
			else if (branch == 1)
				Tower<ChainLightingTower>(2, level, branch, (go, t) =>
				{
					Lighting(go, t, "attack", 0.2f, "OnAttack");
					t.numOfEnemy = 4;
					t.damageReduce = 0.15f;
				});
			else
				Tower<ZapTower>(2, level, branch, (go, t) =>
				{
					Lighting(go, t, "attack", 0f, "OnAttack", "stop", 0f, "StopAttack");
					t.explode1 = Child(go, "Explode1", 0, 0.8f, false);
					t.explode2 = Child(go, "Explode2", 0, 0, false);
					t.numOfVertex = 6;
					t.lightingSpeed = 0.05f;
				});
			Tower<SlowTower>(3, level, branch, (go, t) =>
			{
				// Branch 0, 1 and 2 use event OnAttack, OnAttack2 or OnAttack3, and bullet 4, 5 or
				// 6.
				t.myAnimator = Anim(go, "attack", 0.3f, slowEvents[branch]);
				t.myBullet = Host.Prefab<BaseBullet>(PrefabPath.Bullet(4 + branch));
				t.firePoint = FirePoint(go);
				t.damageRadius = 1f;
			});
		}
		// Runs after every tower is registered, so all five rows load. Rows 3 and 4 keep the empty
		// nextLevelTower set by Tower, so they end the chain.
		for (int id = 0; id < 4; id++)
		{
			BaseTower[] rows = Rows(id);
			rows[0].nextLevelTower = new[] { rows[1] };
			rows[1].nextLevelTower = new[] { rows[2] };
			// Level 2 branches two ways, into the branch 1 or the branch 2 level 3 tower.
			rows[2].nextLevelTower = new[] { rows[3], rows[4] };
		}
	}

	static void Lighting(GameObject go, LightingTower t, params object[] events)
	{
		t.myAnimator = Anim(go, events);
		t.firePoint = FirePoint(go);
		t.myLighting = Line(Child(go, "Lighting"));
		// Lightning towers use the spark explosion, id 2, which sits on layer 0.
		t.myExplode = Host.Prefab<BaseExplosion>(PrefabPath.Explosion(2));
	}

	static void RegisterMainTowers()
	{
		// Main towers are level 5, branch 1, the same paths AddParameterManager loads.
		Tower<RaTower>(0, 5, 1, (go, t) =>
		{
			MainParts(go, t, Host.Add<Animator>(go), 1);
			t.firePoint = FirePoint(go);
			t.watchPoint = Child(go, "WatchPoint", 0, 1.2f).transform;
			t.myBullet2 = Host.Prefab<StraightBullet>(PrefabPath.Bullet(8));
			t.myBullet = AddPhoenix(go, t);
		});
		Tower<AlchemyTower>(1, 5, 1, (go, t) =>
		{
			MainParts(go, t, Anim(go, "attack", 0.3f, "OnAttack"), 2);
			t.firePoint = FirePoint(go);
			// Alchemy's per-option values come in pairs, matching its two option sprites.
			t.duration = new[] { 2f, 1.5f };
			t.reload_time = new[] { 1.5f, 4f };
			t.maxTarget = 3;
			t.slowScale = 0.4f;
			t.shatterRate = 10;
			t.mySlowBullet = Host.Prefab<SlowBullet>(PrefabPath.Bullet(2));
			t.myFrozenBullet = Host.Prefab<FrozenBullet>(PrefabPath.Bullet(9));
		});
		Tower<ThunderTower>(2, 5, 1, (go, t) =>
		{
			MainParts(go, t, Host.Add<Animator>(go), 1);
			t.firePoints = new[] { Child(go, "FireLeft", -0.4f, 0.7f).transform, Child(go, "FireRight", 0.4f, 0.7f).transform, Child(go, "FireUp", 0, 1f).transform };
			t.numOfStep = 6;
			t.skillDamage = 50f;
			t.skillCooldown = 10f;
			t.myLighting = Line(Child(go, "Lighting"));
			t.myExplode = Host.Prefab<BaseExplosion>(PrefabPath.Explosion(2));
			t.myBullet = AddEllipse(go, 50f);
		});
		Tower<AutobotTower>(3, 5, 1, (go, t) =>
		{
			MainParts(go, t, Anim(go, "attack", 0.3f, "OnAttack"), 5);
			t.firePoint = FirePoint(go);
			// Four entries each, with five option sprites given below.
			t.damages = new[] { 60f, 50f, 15f, 40f };
			t.reload_time = new[] { 3f, 6f, 5f, 4f };
			t.reloadTime = 3f;
			t.maxNumOfSentinel = 3;
			t.maxNumOfEnemiesPulled = 4;
			t.spikeTrapDuration = 5f;
			// The flag starts hidden, one unit right of and one below the tower.
			GameObject flag = Child(go, "Flag", 1f, -1f, false);
			t.flag = Host.Add<Flag>(flag);
			t.flag.myTower = t;
			t.flag.myAnim = Host.Add<Animator>(flag);
			t.myMine = Host.Prefab<Mine>(PrefabPath.Bullet(10));
			t.myOctobot = Host.Prefab<PullBot>(PrefabPath.Bullet(11));
			t.mySpikeTrap = Host.Prefab<Driller>(PrefabPath.Bullet(12));
			t.mySentinel = Host.Prefab<SentinelBot>(PrefabPath.Bullet(14));
		});
	}

	static void MainParts(GameObject go, MainTower t, Animator animator, int options)
	{
		t.myAnimator = animator;
		// The same count of plain and active option sprites.
		t.optionSprite = Sprites(options);
		t.activeOptionSprite = Sprites(options);
	}

	static Transform FirePoint(GameObject go)
	{
		return Child(go, "FirePoint", 0, 0.8f).transform;
	}

	static void Tower<T>(int id, int level, int branch, Action<GameObject, T> build) where T : BaseTower
	{
		// Every tower gets the tower tag and layer, and a 0.4 body trigger.
		Make<T>(PrefabPath.Tower(id, level, branch), Host.TowerLayer, (go, t) =>
		{
			go.tag = "tower";
			t.id = id;
			t.level = level;
			t.branch = branch;
			t.icon = Sprites(2);
			t.nextLevelTower = new BaseTower[0];
			Circle(go, 0.4f);
			// The range child is on the range layer with a radius 0 circle. Its Range component
			// points back to the tower, so an enemy entering it can be traced to the tower.
			GameObject range = Child(go, "Range");
			range.layer = Host.RangeLayer;
			t.range = Circle(range, 0f);
			Host.Add<Range>(range).myTower = t;
			// build runs after the shared parts, so tower builders can overwrite them, for example
			// nextLevelTower or myAnimator.
			build(go, t);
		});
	}
}
