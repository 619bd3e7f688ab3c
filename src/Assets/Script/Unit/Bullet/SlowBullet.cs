/*
 * Lobs a bullet at where its target is predicted to be, then slows it and deals the tower's
 * damage. Init jumps it toward the predicted spot over 0.5 s and turns collisions on at 0.25 s by
 * switching to layer 12. A hit applies or refreshes the slow, takes the target out of the tower's
 * enemyInSight and pools the bullet. A miss pools it 0.1 s after landing, and disabling it runs
 * Reset.
 */
using DG.Tweening;
using Unit.Tower;
using UnityEngine;

namespace Unit.Bullet
{
    public class SlowBullet : BaseBullet
    {
        #region Property
        public SlowStatus mySlowStatus;
        public float timeSlow;

        [Range(0f, 1f)]
        public float slowScale;
        #endregion

        #region Field
        Vector3 des;

        protected bool collide;
        #endregion

        #region Method
        public override void Init()
        {
            if (target)
            {
                collide = false;
                // The two deltaTime factors cancel, giving the target's position plus half a
                // second of travel along its direction. For example, speed 2 leads the target by 1
                // unit, matching the 0.5 s jump.
                des = target.transform.position + target.dir.normalized * target.speed * Time.deltaTime * (0.5f / Time.deltaTime);
                var distance = Vector3.Distance(des, transform.position);
                // The arc height is 0.8 times the distance, or 0.9 if the bullet starts more than
                // 0.5 units above the landing spot.
                if (transform.position.y <= des.y + 0.5f)
                {
                    transform.DOJump(des, distance * 0.8f, 1, 0.5f)
                             .OnComplete(OnFinishMoving);
                }
                else
                {
                    transform.DOJump(des, distance * 0.9f, 1, 0.5f)
                             .OnComplete(OnFinishMoving);
                }

                Invoke("AllowCollide", 0.25f);
                ApplicationEvent.BulletSound.Stun.Invoke();
            }
            else
            {
                // Without a target the bullet goes straight back to the pool.
                BulletSpawner.Instance.PushBullet(this);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (target == null)
                return;

            if (other.tag == "enemy" && other.gameObject.GetInstanceID() == target.gameObject.GetInstanceID())
            {
                CancelInvoke();
                collide = true;
                // Layer 0 stops further triggers while the bullet is being pooled.
                gameObject.layer = 0;
                bool needsNewSlow = true;
                // A higher slowScale replaces an existing slow, an equal one rewinds it and a
                // lower one keeps it; any existing slow prevents a new one from being added.
                for (int i = 0; i < target.status.Count; i++)
                {
                    if (target.status[i].tag == "slow")
                    {
                        needsNewSlow = false;
                        SlowStatus s = (SlowStatus)target.status[i];
                        if (slowScale > s.slowScale)
                        {
                            s.Expire();
                            SlowStatus s2 = (SlowStatus)StatusSpawner.Instance.GetStatus(mySlowStatus.id);
                            s2.timeOfEffect = timeSlow;
                            s2.slowScale = slowScale;
                            s2.myHost = target;
                            s2.Init();
                        }
                        else if (slowScale == s.slowScale)
                        {
                            s.Rewind();
                        }
                    }
                }

                if (needsNewSlow)
                {
                    SlowStatus s = (SlowStatus)StatusSpawner.Instance.GetStatus(mySlowStatus.id);
                    s.timeOfEffect = timeSlow;
                    s.slowScale = slowScale;
                    s.myHost = target;
                    s.Init();
                }

                myTower.enemyInSight.Remove(target);
                target.TakeDamage(myTower.damage);
                BulletSpawner.Instance.PushBullet(this);
            }
        }

        void AllowCollide()
        {
            gameObject.layer = 12;
        }

        void OnFinishMoving()
        {
            // collide is set on a hit, so only a landing without a hit schedules the hide.
            if (collide == false)
            {
                Invoke("Hide", 0.1f);
            }
        }

        void Hide()
        {
            BulletSpawner.Instance.PushBullet(this);
        }

        void OnDisable()
        {
            Reset();
        }

        public override void Reset()
        {
            collide = false;
            target = null;
            transform.DOKill(false);
            CancelInvoke();
        }
        #endregion
    }
}
