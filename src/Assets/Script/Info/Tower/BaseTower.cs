/*
 * Shared tower behaviour: Range fills enemyInSight, and while canAttack is set and isDisable is
 * not, Update takes the first listed enemy whenever the current target is gone or dead, fires
 * Attack, then waits reloadTime before the next shot. Subclasses override Init and Attack.
 */
using UnityEngine;
using Unit.Enemy;
using System.Collections.Generic;

namespace Unit.Tower
{
	public class BaseTower : MonoBehaviour 
	{
		public int id;
		public string myName;
		public string description;
		public int level;
		public int branch;

		protected bool isReady;

		[HideInInspector]
		public bool canAttack;
		[HideInInspector]
		public bool isDisable;

		public float reloadTime;
		public float rangeRadius;
		public CircleCollider2D range;
		public float damage;
		public int cost;
		public int sellCost;

		public Animator myAnimator;
		public BaseTower[] nextLevelTower;
		public EnemyController currentTarget;
		public List<EnemyController> enemyInSight = new List<EnemyController>();
		/// <summary>
		/// Enemy types this tower accepts; an empty array makes CheckType reject everything, so
		/// Range adds no enemies.
		/// </summary>
		public EnemyController.ENEMY_TYPE[] TYPE_FILTER;
		public Sprite[] icon;

		public virtual void Init()
		{
			isReady = true;
			range.radius = rangeRadius;
			currentTarget = null;
			enemyInSight.Clear ();
		}

		void Update()
		{
			if (canAttack && !isDisable) {
				if (!currentTarget || currentTarget.animationState == EnemyController.AnimationState.Die ||
				   !currentTarget.isActiveAndEnabled) {
					FindTarget ();
				}

				if (isReady && currentTarget) {
					Attack ();
					isReady = false;
					// The delay is read when the shot is fired, so changing reloadTime affects the
					// next wait, not one already running.
					Invoke ("ReadyToAttack", reloadTime);
				}
			}
		}

		void ReadyToAttack()
		{
			isReady = true;
		}

		public virtual void Attack()
		{
			if (currentTarget)
				currentTarget.TakeDamage (damage);
		}

		void OnDisable()
		{
			canAttack = false;
			// Cancels a pending ReadyToAttack, leaving isReady false until Init sets it again.
			CancelInvoke ();
		}

		public EnemyController FindTarget()
		{
			if (enemyInSight.Count > 0) {
				currentTarget = enemyInSight [0];
			}
			else
				currentTarget = null;
			return currentTarget;
		}

		public bool CheckType(EnemyController.ENEMY_TYPE type)
		{
			for (int i = 0; i < TYPE_FILTER.Length; i++) 
			{
				if (type == TYPE_FILTER [i])
					return true;
			}
			return false;
		}

	}
}
