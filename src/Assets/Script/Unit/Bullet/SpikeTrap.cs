/*
 * Places a spike trap that arms after 0.5 s, records the non-flying enemies inside it and fades
 * out by itself 5 s after Init unless it is sprung. The first enemy to enter plays the spike
 * animation and reschedules the fade for duration seconds from then. The fade disarms the trap and
 * returns it to the pool one second later.
 */
using MovementEffects;
using Unit.Enemy;
using UnityEngine;

namespace Unit.Bullet
{
    public class SpikeTrap : BaseBullet
    {
        #region Property
        public float damage;

        public float duration;

        public Animator myAnim;

        public bool click;
        #endregion

        #region Field
        private System.Collections.Generic.List<EnemyController> enemy = new System.Collections.Generic.List<EnemyController>();
        #endregion

        #region Method
        void OnTriggerEnter2D(Collider2D other)
        {
            EnemyController e = other.GetComponent<EnemyController>();
            if (e.MY_TYPE != EnemyController.ENEMY_TYPE.FLY)
            {
                enemy.Add(e);
            }

            // Any entering enemy, flying ones included, can spring the trap, but only ground
            // enemies are recorded for damage.
            if (!click)
            {
                click = true;

                myAnim.Play("spike");
                CancelInvoke("Fade");
                Invoke("Fade", duration);
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            EnemyController e = other.GetComponent<EnemyController>();
            if (e.MY_TYPE != EnemyController.ENEMY_TYPE.FLY)
            {
                enemy.Remove(e);
            }
        }

        void DealDamage()
        {
            for (int i = 0; i < enemy.Count; i++)
            {
                // Each call deals a quarter of damage to every recorded enemy; for example, 20
                // gives 5.
                enemy[i].TakeDamage(damage / 4f);
            }
           
        }

        public override void Init()
        {
            click = false;
            gameObject.layer = 0;
            myAnim.Play("idle");
            enemy.Clear();
            Invoke("Active", 0.5f);
            Invoke("Fade", 5f);
        }

        void Active()
        {
            gameObject.layer = 12;
        }

        void Fade()
        {
            myAnim.Play("fade");
            gameObject.layer = 0;
            Invoke("Hide", 1f);            
        }

        void Hide()
        {
            BulletSpawner.Instance.PushBullet(this);
        }

        public override void Reset()
        {
            CancelInvoke();
        }
        #endregion
    }
}
