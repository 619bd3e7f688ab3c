/*
 * Holds enemy definitions in a list whose index is the enemy id.
 */
using System.Collections.Generic;

namespace Parameter
{
    public class EnemyParameter : Singleton<EnemyParameter>
    {
        private List<Enemy> listEnemy = new List<Enemy>();

        public void SetEnemyParameter(Enemy enemy)
        {
            // List.Insert throws when id is greater than the current count, so ids must be added
            // from 0 upward without gaps. A repeated id shifts the later entries up by one.
            listEnemy.Insert(enemy.id, enemy);
        }

        public Enemy GetEnemyParameter(int id)
        {
            // Out-of-range ids, such as 3 when three enemies are stored, return a new default
            // Enemy.
            Enemy enemy = new Enemy();
            if (IsIndexCorrection(id))
            {
                enemy = listEnemy[id];
            }

            return enemy;
            

        }

        private bool IsIndexCorrection(int id)
        {
            if (id < 0 || id >= GetNumberOfEnemy())
            {
                return false;
            }
            return true;
        }

        public int GetNumberOfEnemy()
        {
            return listEnemy.Count;
        }
    }
}
