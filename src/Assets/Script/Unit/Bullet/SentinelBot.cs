/*
 * Controls a bot that an AutobotTower drops at a rally point; a per-frame state machine then makes
 * it idle, wander, return to rally or chase ground enemies. Init jumps it to a spot within 0.5
 * units of the rally point on each axis, in state NONE on layer 0, and AfterSetup switches it to
 * IDLE on layer 12. Non-flying enemies entering its sight circle queue in enemies, and the first
 * one locks as target. Reaching the target within closeDistance explodes the bot, removes it from
 * the boss's bot list and returns it to the pool.
 */
using System.Collections.Generic;
using DG.Tweening;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Tower;
using UnityEngine;

namespace Unit.Bullet
{
	public class SentinelBot : BaseBullet
	{
        #region Enum
		public enum AI_STATE 
		{
			NONE,
			IDLE,
			WALK_AROUND,
			RALLY,
			CHASE
		}
        #endregion

        #region Property
   		public float damage;
        public float explodeRange;
        public float detectRange;
        public float speed;
        public float walkSpeed;
        public float closeDistance;

        public CircleCollider2D mySight;
        public Animator myAnim;
        public BaseExplosion myExplode;
        public AutobotTower myBoss;

        public AI_STATE myState;
        #endregion

        #region Field
        Vector3 rallyPoint;
        Vector3 posToRallyPoint;
        Vector3 tempDes;

        /// <summary>
        /// True while a target is chosen; new enemies then only join the queue.
        /// </summary>
        public bool lockTarget;

        private List<EnemyController> enemies = new List<EnemyController>();
        #endregion

        #region Method
        void Update() 
		{
			if (myState == AI_STATE.IDLE) 
			{
				// Each idle frame has a 5 in 100 chance to start wandering, so how soon wandering
				// begins depends on frame rate.
				int rand = Random.Range(0, 100);
				if (rand < 5) 
				{
					myState = AI_STATE.WALK_AROUND;
					// The wander spot lies within 0.5 units of the bot's own rally spot on x and
					// y, with z set to y/10; for example, y 2 gives z 0.2.
					tempDes = (posToRallyPoint + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)));
					tempDes.z = tempDes.y / 10f;
                    if (tempDes.x < transform.position.x)
                    {
                        myAnim.Play("move");
                    }
                    else 
                    {
                        myAnim.Play("move_right");
                    }
				}
			}
            else if(myState == AI_STATE.WALK_AROUND)
            {
                Vector3 dDir = tempDes - transform.position;
                transform.position += Time.deltaTime * walkSpeed* dDir.normalized;
                if (dDir.magnitude < closeDistance)
                {
                    myState = AI_STATE.IDLE;
                    myAnim.Play("idle");
                }
            }
			else if (myState == AI_STATE.RALLY) 
			{
				Vector3 dDir = posToRallyPoint - transform.position;
				transform.position += Time.deltaTime * speed * dDir.normalized;
				if (dDir.magnitude < closeDistance) 
				{
					myState = AI_STATE.IDLE;
                    myAnim.Play("idle");
				}
			}
			else if (myState == AI_STATE.CHASE) 
			{
				if (target != null && target.currentHealthPoint > 0f)
				{
					Vector3 dDir = target.transform.position - transform.position;
					transform.position += Time.deltaTime * speed * dDir.normalized;
					if (dDir.magnitude < closeDistance)
					{
						Explode();
					}
				}
				else 
				{
					// A dead or missing target is dropped and the oldest queued enemy takes over;
					// with none left, the bot unlocks and walks back to its rally spot.
					enemies.Remove(target);
					if (enemies.Count > 0)
					{
						target = enemies[0];
					}
					else 
					{
						target = null;
						myState = AI_STATE.RALLY;
                        lockTarget = false;
					}
				}
			}
		}

		public void Init(Vector3 rPoint) 
		{
            lockTarget = false;
            rallyPoint = rPoint;
			enemies.Clear();
            myState = AI_STATE.NONE;
            // The random offset is fixed here and kept when the rally point later moves.
            posToRallyPoint = (rallyPoint + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)));
            posToRallyPoint.z = posToRallyPoint.y / 10f;
			mySight.radius = detectRange;
            myAnim.Play("fly");
            gameObject.layer = 0;
			transform.DOJump(posToRallyPoint, 4f, 1, 0.7f);
		}

        private void AfterSetup()
        {
            myState = AI_STATE.IDLE;
            gameObject.layer = 12;
        }

		public override void Reset()
		{
            lockTarget = false;
            myState = AI_STATE.IDLE;
			transform.DOKill(false);
		}

		public void ChangeRallyPoint(Vector3 newPoint) 
		{
			// Shifts the bot's own spot by the same delta as the rally point, keeping its offset.
			// For example, rally (0,0) with spot (0.3,-0.2) moved to (2,1) gives spot (2.3,0.8).
			Vector3 dDir = newPoint - rallyPoint;
			posToRallyPoint += dDir;
			rallyPoint = newPoint;
			myState = AI_STATE.RALLY;
            if (rallyPoint.x < transform.position.x)
            {
                myAnim.Play("move");
            }
            else 
            {
                myAnim.Play("move_right");
            }
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			EnemyController e = other.GetComponent<EnemyController>();
            if (e.MY_TYPE != EnemyController.ENEMY_TYPE.FLY)
            {
                enemies.Add(e);
                if (!lockTarget)
                {
                    // enemies[0] is the earliest queued enemy; it is the one just added only when
                    // the queue was empty.
                    target = enemies[0];
                    myState = AI_STATE.CHASE;
                    lockTarget = true;
                    myAnim.Play("move");
                }
            }
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			EnemyController e = other.GetComponent<EnemyController>();
            if (e.MY_TYPE != EnemyController.ENEMY_TYPE.FLY)
            {
                enemies.Remove(e);
            }
		}

		private void Explode() 
		{
			BaseExplosion e = ExplosionSpawner.Instance.GetExplosion(myExplode.id);
			e.gameObject.SetActive(true);
			e.transform.position = transform.position;
            e.Init(damage, 1f);
			myBoss.myBot.Remove(this);
			BulletSpawner.Instance.PushBullet(this);
		}
        #endregion
    }
}
