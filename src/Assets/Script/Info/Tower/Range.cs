/*
 * Trigger area that keeps its tower's enemyInSight list: enemies tagged "enemy" whose type passes
 * CheckType are added on entry and removed on exit, but only while the tower canAttack.
 */
using UnityEngine;
using Unit.Tower;
using Unit.Enemy;

public class Range : MonoBehaviour 
{
	public BaseTower myTower;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (myTower.canAttack && other.tag == "enemy")
		{
			EnemyController a = other.GetComponent<EnemyController> ();
			if (myTower.CheckType (a.MY_TYPE)) {
				myTower.enemyInSight.Add (a);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (myTower.canAttack && other.tag == "enemy")
		{
			EnemyController a = other.GetComponent<EnemyController> ();
			// Clears the target first so that Update picks a new one.
			if (myTower.currentTarget && myTower.currentTarget.GetInstanceID () == a.GetInstanceID ()) 
			{
				myTower.currentTarget = null;
			}
			myTower.enemyInSight.Remove (a);
		}
	}
}
