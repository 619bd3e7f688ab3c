/*
 * Per-archer arrow spawner: FireDown and FireUp take an arrow from the shared bullet pool, place
 * it at the lower or upper fire point and aim it at the owning tower's current target.
 */
using UnityEngine;
using Unit.Tower;

public class Archer : MonoBehaviour
{
	public BaseTower myTower;
	public Animator myAnimator;
	public Arrow myArrow;
	public Transform fireDownPoint;
	public Transform fireUpPoint;

	void FireDown()
	{
		Arrow a = (Arrow)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myArrow.id);
		a.transform.position = fireDownPoint.position;
		a.target = myTower.currentTarget;
		a.myTower = myTower;
		a.Init ();
	}

	void FireUp()
	{
		Unit.Bullet.BaseBullet a = SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myArrow.id);
		a.transform.position = fireUpPoint.position;
		a.target = myTower.currentTarget;
		a.myTower = myTower;
		a.Init ();
	}
}
