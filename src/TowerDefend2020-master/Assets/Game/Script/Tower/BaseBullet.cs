/*
 * Base for pooled projectiles: holds the target enemy, the firing tower and the pool id, with
 * empty Init and Reset for subclasses to override.
 */
using UnityEngine;
using Unit.Tower;
using Unit.Enemy;

namespace Unit.Bullet {
    public class BaseBullet : MonoBehaviour
    {
        public EnemyController target;
        public BaseTower myTower;
        public int id;

        public virtual void Init() { 
        
        }

        public virtual void Reset() {

        }
    }
}
