/*
 * Drives a phoenix projectile owned by a RaTower. UseSkill flies it along a speed-based
 * Catmull-Rom path through up to five enemies in the tower's sight, then through the tower's fire
 * point, ending at its watch point. While that flight lasts, usingSkill is true, and each enemy it
 * touches gets a burn. A burn it already carries with the same id is rewound; otherwise a new burn
 * is built from the tower's dps and burn time. The coroutine is tagged "phoenix" so Reset can stop
 * it together with the tween.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MovementEffects;
using Unit.Enemy;
using Unit.Tower;
using UnityEngine;

namespace Unit.Bullet
{
    public class Phoenix : BaseBullet
    {
        #region Property
        public BurnStatus myBurnStatus;

        public Animator myAnimator;
        public float speed;

        public bool usingSkill;
        #endregion

        #region Field
        private List<EnemyController> enemy = new List<EnemyController>();
        AudioSource audioSource;
        #endregion

        #region Method
        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        void Start()
        {
            TrailRenderer trail = GetComponent<TrailRenderer>();
            trail.sortingLayerName = "bullet";
            trail.sortingOrder = -1;
        }

        public void UseSkill()
        {
            usingSkill = true;
            Timing.RunCoroutine(Strike(), Segment.Update, "phoenix");
        }

        IEnumerator<float> Strike()
        {
            myAnimator.Play("idle");

            enemy.Clear();

            Vector3[] wayPoint;

            // The path holds one point per chosen enemy plus two tower points, with at most five
            // enemies; for example, three enemies in sight give 5 points and eight give 7.
            if (myTower.enemyInSight.Count < 5)
            {
                wayPoint = new Vector3[myTower.enemyInSight.Count + 2];
            }
            else
            {
                wayPoint = new Vector3[5 + 2];
            }

            for (int i = 0; i < wayPoint.Length - 2; i++)
            {
                enemy.Add(myTower.enemyInSight[i]);
                wayPoint[i] = enemy[i].transform.position;
            }

            // These two slots are filled after the enemies, so the phoenix passes the fire point
            // and ends at the watch point; with no enemy in sight the path is only these two
            // points.
            wayPoint[wayPoint.Length - 1] = ((RaTower)myTower).watchPoint.position;
            wayPoint[wayPoint.Length - 2] = ((RaTower)myTower).firePoint.position;

            // SetSpeedBased makes speed a rate in units per second instead of a duration, so
            // longer paths take longer.
            transform.DOPath(wayPoint, speed, PathType.CatmullRom, PathMode.Full3D, 10, Color.white)
                     .SetSpeedBased()
                     .SetLookAt(0, null, null, true)
                     .SetEase(Ease.Linear)
                     .OnComplete(OnCompleteSkill);
            audioSource.Play();

            yield return 0f;
        }

        private void OnCompleteSkill()
        {
            usingSkill = false;
            // Clears the rotation left by the path's look-at before the normal flight animation
            // resumes.
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            myAnimator.Play("fly_fast");
        }

        public override void Init()
        {
            myAnimator.Play("fly_up");
        }

        public override void Reset()
        {
            transform.DOKill(false);
            Timing.KillCoroutines("phoenix");
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            var needsNewBurn = true;
            if (usingSkill == true)
            {
                if (other.tag == "enemy")
                {
                    EnemyController e = other.GetComponent<EnemyController>();
                    // Only the first status with a matching id is rewound; needsNewBurn then stays
                    // false, so a second burn is never stacked.
                    for (int i = 0; i < e.status.Count; i++)
                    {
                        if (myBurnStatus.id == e.status[i].id)
                        {
                            e.status[i].Rewind();
                            needsNewBurn = false;
                            break;
                        }
                    }
                    if (needsNewBurn == true)
                    {
                        BurnStatus burn = (BurnStatus)StatusSpawner.Instance.GetStatus(myBurnStatus.id);
                        burn.myHost = e;
                        burn.damPerSec = ((RaTower)myTower).dps;
                        burn.timeOfEffect = ((RaTower)myTower).timeBurn;
                        burn.Init();
                    }
                }
            }
        }
        #endregion
    }

}
