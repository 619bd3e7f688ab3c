/*
 * On Awake, takes one of each listed tower, enemy, bullet, explosion and item out of its spawner
 * and hands it straight back through the matching Push method. It then kills coroutines tagged
 * "explode" and starts the cloud-opening transition.
 */
using UnityEngine;
using Unit.Tower;
using Unit.Bullet;
using Unit.Explosion;
using Unit.Item;
using Unit.Enemy;

using Gameplay.Spawners;

public class PrepareObject : SingletonMonoBehaviour<PrepareObject>
{
	public BaseTower[] AllTower;
	public EnemyController[] AllEnemy;
	public BaseBullet[] AllBullet;
	public BaseExplosion[] AllExplosion;
	public BaseItem[] AllItem;
	public GameObject range;
	void Awake()
	{
		for (int i = 0; i < AllTower.Length; i++)
		{
			// Towers are requested by id, level and branch. The other kinds are requested by id
			// only.
			BaseTower temp = SingletonMonoBehaviour<TowerSpawner>.Instance.GetTower(AllTower[i].id, AllTower[i].level, AllTower[i].branch);
			SingletonMonoBehaviour<TowerSpawner>.Instance.PushTower(temp);
		}

		for (int i = 0; i < AllEnemy.Length; i++)
		{
			EnemyController temp = SingletonMonoBehaviour<EnemySpawner>.Instance.GetEnemy(AllEnemy[i].id);
			SingletonMonoBehaviour<EnemySpawner>.Instance.PushEnemy(temp);
		}
		for (int i = 0; i < AllBullet.Length; i++)
		{
			BaseBullet temp = SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(AllBullet[i].id);
			SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(temp);
		}
		for (int i = 0; i < AllExplosion.Length; i++)
		{
			BaseExplosion temp = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(AllExplosion[i].id);
			SingletonMonoBehaviour<ExplosionSpawner>.Instance.PushExplosion(temp);
		}
		// Runs after the explosions have been pushed back and before the items.
		MovementEffects.Timing.KillCoroutines("explode");
		for (int i = 0; i < AllItem.Length; i++)
		{
			BaseItem temp = SingletonMonoBehaviour<ItemSpawner>.Instance.GetItem(AllItem[i].id);
			SingletonMonoBehaviour<ItemSpawner>.Instance.PushItem(temp);
		}
		// Called only once every kind has been fetched and returned.
		SingletonMonoBehaviour<ChangeSceneEffect>.Instance.OpenCloud();
	}

}
