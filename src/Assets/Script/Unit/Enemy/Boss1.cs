/*
 * A boss enemy that, from 5 s after Init and then every timeActiveSkill seconds, triggers a buff
 * animation and stops moving. Buff heals every active EnemyController, the boss included, by
 * healAmount of its total health. The heal is applied as negative damage truncated to int; for
 * example, 500 total health at 0.1 heals 50.
 */
using MovementEffects;
using UnityEngine;

namespace Unit.Enemy
{
    public class Boss1 : EnemyController
    {
        #region Property
        public float timeActiveSkill;

        [Range(0, 1)]
        public float healAmount;

        public Animator buffEffect;
        #endregion

        #region Method
        private void UseSkill()
        {
            animator.SetTrigger("buff");
            isMoving = false;
        }

        private void RestoreMovement()
        {
            isMoving = true;
        }

        private void Buff()
        {
            var enemies = FindObjectsOfType<EnemyController>();
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].TakeDamage(-(int)(enemies[i].totalHealthPoint * healAmount));
            }
            buffEffect.Play("buff");
        }

        public override void Init(int gate)
        {
            base.Init(gate);
            InvokeRepeating("UseSkill", 5f, timeActiveSkill);
        }


        #endregion
    }
}
