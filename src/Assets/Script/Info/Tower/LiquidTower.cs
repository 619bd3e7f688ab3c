/*
 * A tower with two firing variants: OnAttack2 sends slow bullets to several enemies at once, and
 * OnAttack3 sends one oil bullet at the current target; Attack only starts the animation.
 */
using UnityEngine;
using Unit.Enemy;
using Unit.Bullet;
using System;

public class LiquidTower : Unit.Tower.BaseTower
{
	public BaseBullet myBullet;
	public Transform firePoint;
	public int numOfTarget;
	public float timeSlow;
	[Range (0, 1)]
	public float slowScale;

	public override void Attack()
	{
		myAnimator.SetTrigger ("attack");
	}

	void OnAttack2()
	{
		if (enemyInSight.Count > 0) {
			// Walks backwards so RemoveAt does not skip the entry that slides into the removed
			// slot.
			for (int i = enemyInSight.Count-1; i >= 0; i--) {
				if (enemyInSight [i].animationState == EnemyController.AnimationState.Die ||
					!enemyInSight [i].isActiveAndEnabled) {
					enemyInSight.RemoveAt (i);
				}
			}
			int slowSize = numOfTarget < enemyInSight.Count ? numOfTarget : enemyInSight.Count;
			for (int i = 0; i < slowSize; i++) {
				SlowBullet b = (SlowBullet)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myBullet.id);
				b.transform.position = firePoint.position;
				b.myTower = this;
				b.target = enemyInSight [i];
				b.timeSlow = timeSlow;
				b.slowScale = slowScale;
				b.Init ();
			}
		
		}

}

	void OnAttack3()
	{
		OilBullet b = (OilBullet)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myBullet.id);
		b.transform.position = firePoint.transform.position;
		b.myTower = this;
		b.target = currentTarget;
		// Clearing the target makes Update pick a target again on the next frame.
		currentTarget = null;
		b.Init ();
	}
}
