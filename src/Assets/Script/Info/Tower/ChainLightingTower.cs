/*
 * A lightning tower whose bolt jumps from enemy to enemy, growing the line by one vertex per hop
 * and dealing less damage on each hop.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;
using Unit.Explosion;
using Unit.Enemy;

public class ChainLightingTower : LightingTower
{
	public int numOfEnemy;
	[Range(0,1)]
	public float damageReduce;

	List<EnemyController> tempEnemy = new List<EnemyController>();

	void OnAttack()
	{
		// Copies the enemies in sight so that Range adding or removing enemies during the
		// coroutine does not shift the hops.
		tempEnemy.Clear ();
		for (int i = 0; i < enemyInSight.Count; i++) 
		{
				tempEnemy.Add (enemyInSight [i]);
		}
		attacking = true;
		Timing.RunCoroutine (ChainLighting ());
		audioSource.Play ();
	}

	IEnumerator<float> ChainLighting()
	{
		int numOfTarget = numOfEnemy < tempEnemy.Count ? numOfEnemy : tempEnemy.Count;
		myLighting.SetPosition (0,firePoint.position);
		myLighting.SetVertexCount (1);
		myLighting.enabled = true;

		for (int i = 1; i < numOfTarget + 1; i++) 
		{
			myLighting.SetVertexCount (i + 1);
			myLighting.SetPosition (i, tempEnemy[i-1].effectPoint.position);
			BaseExplosion temp = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion (myExplode.id);
			temp.transform.position = tempEnemy [i - 1].effectPoint.position;
			temp.Init (0f,1f);
			temp.gameObject.SetActive (true);
			temp.myAnimator.Play ("explosion");
			// Damage falls linearly per hop: with damage 100 and damageReduce 0.2, the hops deal
			// 100, 80 and 60.
			tempEnemy [i - 1].TakeDamage (damage - damage * damageReduce * (i - 1));
			yield return Timing.WaitForSeconds (0.1f);
		}

		Hide ();
	}
}
