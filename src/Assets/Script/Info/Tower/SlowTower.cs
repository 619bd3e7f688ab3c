/*
 * A tower with three firing variants that share one bullet reference: a bomb, a rocket and a pull
 * bot, each aimed at the target stored when Attack started the animation.
 */
using UnityEngine;
using Unit.Tower;
using Unit.Enemy;
using Unit.Bullet;

public class SlowTower : Unit.Tower.BaseTower
{
	public BaseBullet myBullet;
	public Transform firePoint;
	EnemyController tempTarget;
	public float damageRadius;

	public override void Attack()
	{
		myAnimator.SetTrigger ("attack");
		tempTarget = currentTarget;
	}

	void OnAttack()
	{
		Bomb b1 = (Bomb)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myBullet.id);
		b1.transform.position = firePoint.transform.position;
		b1.myTower = this;
		b1.target = tempTarget;
		b1.radius = damageRadius;
		b1.Init2 (tempTarget.transform.position);
	}

	void OnAttack2()
	{
		Rocket r = (Rocket)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myBullet.id);
		r.transform.position = firePoint.position;
		r.myTower = this;
		r.radius = damageRadius;
		r.target = tempTarget;
		// The rocket's arc peaks 3 units above the fire point.
		r.highPoint = firePoint.position + Vector3.up * 3f;
		r.Init ();
	}

	void OnAttack3()
	{
		PullBot p = (PullBot)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myBullet.id);
		p.transform.position = firePoint.position;
		p.Init2 (tempTarget.transform.position);
	}
}
