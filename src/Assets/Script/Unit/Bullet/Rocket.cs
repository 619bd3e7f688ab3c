/*
 * Flies a rocket along a random wavy path, then homes in on its target and explodes within 0.08
 * units of it. Init builds the path; when the tween ends, OnFinishDancing lets Update steer toward
 * des. des follows the target until its health drops to zero, then stays at that last position.
 * The explosion uses the tower's damage and this rocket's radius, and the rocket returns to the
 * pool 0.1 s later. Disabling it runs Reset, which clears the flags, pending invokes, tween and
 * target.
 */
using DG.Tweening;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Tower;
using UnityEngine;

namespace Unit.Bullet
{
    public class Rocket : BaseBullet
    {
        #region Property
        public Vector3 highPoint;

        public float speed;
        public float radius;
        public float RandomMagnitude;
        public int numOfPoint;

        public BaseExplosion myExplode;
        #endregion

        #region Field
        Vector3 des;

        bool finishDance;

        bool isTargetDead;

        bool exploded;

        #endregion

        #region Method
        private void Hide() 
        {
            BulletSpawner.Instance.PushBullet(this);
        }

        private void OnDisable()
        {
            Reset();
        }

        public override void Init()
        {
            // Integer Random.Range excludes the upper bound, so a field value of 6 gives 3, 4 or 5
            // points. The first two points are the start and highPoint; each later one is offset
            // from the previous by up to RandomMagnitude on x and y.
            var numOfPoint = Random.Range(3, this.numOfPoint);
            Vector3[] wayPoint = new Vector3[numOfPoint];

            wayPoint[0] = transform.position;

            wayPoint[1] = highPoint;
            for(int i = 2; i < wayPoint.Length; i++) 
            {
                wayPoint[i] = wayPoint[i-1] + new Vector3(Random.Range(-RandomMagnitude, RandomMagnitude), Random.Range(-RandomMagnitude, RandomMagnitude));
            }

            transform.DOPath(wayPoint, speed, PathType.CatmullRom, PathMode.Full3D, 10, Color.white)
                     .SetSpeedBased()
                     .SetLookAt(0, null, null, true)
                     .SetEase(Ease.Linear)
                     .OnComplete(OnFinishDancing);
        }

        void OnFinishDancing()
        {
            finishDance = true;
        }

        void OnFinishMoving()
        {
            BaseExplosion e = ExplosionSpawner.Instance.GetExplosion(myExplode.id);
            e.Init(myTower.damage, radius);
            e.gameObject.SetActive(true);
            e.transform.position = transform.position;
            e.myAnimator.Play("explosion");
            Invoke("Hide", 0.1f);
        }

        private void Update()
        {
            if (!isTargetDead)
            {
                des = target.transform.position;
            }

            // This is checked after des is read, so the frame that sees the target die still aims
            // at its current position, and later frames keep that spot.
            if (target.currentHealthPoint <= 0f)
            {
                isTargetDead = true;
            }

            if (finishDance && !exploded)
            {
                Vector3 path = des - transform.position;

                // exploded blocks a second explosion; the rocket still takes this frame's step
                // after triggering it.
                if (path.magnitude < 0.08f)
                {
                    OnFinishMoving();
                    exploded = true;
                }

                path.Normalize();

                float angle = Mathf.Atan2(path.y, path.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, 0f, angle);

                transform.position += path * Time.deltaTime * speed;
            }
        }

        public override void Reset()
        {
            finishDance = false;
            isTargetDead = false;
            exploded = false;
            CancelInvoke();
            transform.DOKill(false);
            target = null;

        }
        #endregion
    }
}
