/*
 * Area effect that slows ground enemies instead of damaging them. Init only sets the radius and
 * schedules ReturnPool after timeLife through Invoke, and the empty OnEnable and OnDisable replace
 * the base coroutine and audio. On trigger entry a flying enemy is ignored; otherwise any slow
 * status already on it is compared with the strength of the referenced slowStatus: a stronger one
 * is replaced, an equal one has its timer restarted, and a weaker one is kept. An enemy without
 * any slow gets a new one.
 */
using Unit.Enemy;
using Unit.Explosion;
using UnityEngine;

public class OilExplosion : BaseExplosion
{
     /// <summary>
     /// Template used for its id, to fetch from the status pool, and for its slowScale, which sets
     /// the strength the existing slow is compared against.
     /// </summary>
     public SlowStatus slowStatus;
     public float timeSlow;
     [Range(0, 1)]
     public float slowScale;
     void OnTriggerEnter2D(Collider2D other)
     {
          if (other.tag == "enemy")
          {
               EnemyController enemy = other.GetComponent<EnemyController>();
               if (enemy.MY_TYPE == EnemyController.ENEMY_TYPE.FLY)
                    return;
               bool needsNewSlow = true;
               for (int i = 0; i < enemy.status.Count; i++)
               {
                    if (enemy.status[i].tag == "slow")
                    {
                         needsNewSlow = false;
                         SlowStatus temp = (SlowStatus)enemy.status[i];
                         // With an existing 0.3 slow and a template of 0.5, the old status expires
                         // and a 0.5 slow starts for timeSlow seconds.
                         if (slowStatus.slowScale > temp.slowScale)
                         {
                              temp.Expire();
                              SlowStatus slow = (SlowStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(slowStatus.id);
                              slow.timeOfEffect = timeSlow;
                              slow.slowScale = slowScale;
                              slow.myHost = enemy;
                              slow.Init();
                         }
                         else if (slowStatus.slowScale == temp.slowScale)
                         {
                              temp.Rewind();
                         }
                    }
               }
               if (needsNewSlow)
               {
                    SlowStatus slow = (SlowStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(slowStatus.id);
                    slow.timeOfEffect = timeSlow;
                    slow.slowScale = slowScale;
                    slow.myHost = enemy;
                    slow.Init();
               }
          }
     }
     void OnEnable()
     {
     }
     void OnDisable()
     {
     }
     /// <summary>
     /// Cancels only the scheduled ReturnPool; the base Reset2 is not called.
     /// </summary>
     public override void Reset2()
     {
          CancelInvoke("ReturnPool");
     }
     /// <summary>
     /// Unlike the base Init, this neither stores damage nor enables the collider or triggers an
     /// animation.
     /// </summary>
     public override void Init(float dam, float radius)
     {
          circleCollider.radius = radius;
          Invoke("ReturnPool", timeLife);
     }
}
