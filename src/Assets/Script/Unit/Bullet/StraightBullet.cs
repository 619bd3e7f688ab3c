/*
 * Moves a bullet straight at its target each frame and deals the tower's damage when it touches
 * that target. If the target's health reaches exactly zero, the bullet keeps flying to the
 * target's last position. It is pooled shortly after arriving there.
 */
using Unit.Enemy;
using UnityEngine;

namespace Unit.Bullet
{
    public class StraightBullet : BaseBullet
    {
        #region Property
        public float speed;
        #endregion
        #region Field
        private bool isTargetDead;

        private Vector3 lastPos;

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
        }

        public override void Init()
        {
            isTargetDead = false;
            // Without a target the bullet is pooled at once; the sound still plays.
            if (!target)
            {
                BulletSpawner.Instance.PushBullet(this);
            }

            audioSource.Play();
        }

        public override void Reset()
        {
            target = null;
            isTargetDead = false;
            CancelInvoke();
        }

        void Update()
        {
            if (target && !isTargetDead)
            {
                transform.position += speed * (target.transform.position - transform.position).normalized * Time.deltaTime;

                // Only an exact zero counts as dead here, and lastPos is taken on that frame.
                if (target.currentHealthPoint == 0f)
                {
                    isTargetDead = true;
                    lastPos = target.transform.position;
                }
            }
            else
            {
                transform.position += speed * (lastPos - transform.position).normalized * Time.deltaTime;

                if (Vector3.Distance(transform.position, lastPos) < 0.1f)
                {
                    // The push is scheduled rather than immediate, so the bullet lingers 0.1 s at
                    // the spot.
                    Invoke("PushBullet", 0.1f);
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            
            // Only its own target is hit; other enemies pass through.
            if (other.tag == "enemy"  && other.gameObject.GetInstanceID() == target.gameObject.GetInstanceID())
            {
                target.TakeDamage(myTower.damage);

                Invoke("PushBullet", 0.1f);
            }
        }

        private void PushBullet()
        {
            BulletSpawner.Instance.PushBullet(this);
        }
        #endregion
    }
}
