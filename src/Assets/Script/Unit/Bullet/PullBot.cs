/*
 * Throws a bot to a spot, then gathers the live enemies that enter its trigger once it lands. It
 * sends a BotArm at up to maxNumOfEnemyPull of them, then explodes and returns to the bullet pool.
 * Layer 0 during flight and layer 12 after landing decide when the trigger registers enemies.
 */
using System.Collections.Generic;
using DG.Tweening;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Tower;
using UnityEngine;

namespace Unit.Bullet
{
	public class PullBot : BaseBullet
	{
        #region Property
		public BotArm myArm;
		public Animator myAnim;
		public Transform[] armPos;
		public BaseExplosion myExplode;

		public float damage;
		public int maxNumOfEnemyPull;
		#endregion

		#region Field
		public List<EnemyController> enemies = new List<EnemyController>();
        #endregion

        #region Method
        public void Init2(Vector3 des)
		{
			enemies.Clear();
			gameObject.layer = 0;
			myAnim.Play("flying");
			var distance = Vector3.Distance(des, transform.position);
			// A bot that starts no more than 0.5 units above the spot jumps with an arc height of
			// 0.8 times the distance, otherwise 0.9 times; the jump always takes 0.7 s.
			if (transform.position.y <= des.y + 0.5f)
			{
				transform.DOJump(des, distance * 0.8f, 1, 0.7f)
					.OnComplete(OnFinishMoving);
			}
			else
			{
				transform.DOJump(des, distance * 0.9f, 1, 0.7f)
					.OnComplete(OnFinishMoving);
			}
		}

		private void OnFinishMoving()
		{
			gameObject.layer = 12;
            myAnim.Play("setup");

		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			EnemyController e = other.GetComponent<EnemyController>();
			if (e.animationState != EnemyController.AnimationState.Die) 
			{
				enemies.Add(other.GetComponent<EnemyController>());
			}
		}

		private void OnFinishingSetup() 
		{  
			// Arms go to the earliest recorded enemies, up to the cap; for example, a cap of 3
			// with 5 enemies gives 3 arms.
			var numOfEnemies = maxNumOfEnemyPull < enemies.Count ? maxNumOfEnemyPull : enemies.Count;
			for (int i = 0; i < numOfEnemies;i++) 
			{
				BotArm ba = (BotArm)BulletSpawner.Instance.GetBullet(myArm.id);
				Vector2 des = enemies[i].transform.position - transform.position;
				// Atan2 gives degrees in (-180, 180]. Beyond 135 or at -135 and below (enemy to
				// the left) the arm uses armPos[0]. The bands 45 to 135 and -135 to -45 share
				// armPos[1], and -45 to 45 uses armPos[2]. Only the 45 to 135 band draws the arm
				// at sorting order 1.
				float angle = Mathf.Atan2(des.y, des.x) * Mathf.Rad2Deg;
				if (angle > 135)
				{
					ba.transform.position = armPos[0].position;
					ba.arm.sortingOrder = 3;
				}
				else if (angle > 45)
				{
					ba.transform.position = armPos[1].position;
					ba.arm.sortingOrder = 1;
				}
				else if (angle > -45)
				{
					ba.transform.position = armPos[2].position;
					ba.arm.sortingOrder = 3;
				}
				else if (angle > -135)
				{
					ba.transform.position = armPos[1].position;
					ba.arm.sortingOrder = 3;
				}
				else
				{
					ba.transform.position = armPos[0].position;
					ba.arm.sortingOrder = 3;
				}
				ba.target = enemies[i];
				ba.Init();
			}

			// The explosion comes one second after the arms are sent, centred on the bot with
			// radius 1.
			Invoke("Explode", 1f);
		}

		private void Explode() 
		{
			BaseExplosion e = ExplosionSpawner.Instance.GetExplosion(myExplode.id);
			e.gameObject.SetActive(true);
			e.transform.position = transform.position;
            e.Init(damage, 1f);
			BulletSpawner.Instance.PushBullet(this);
		}
        #endregion
    }
}
