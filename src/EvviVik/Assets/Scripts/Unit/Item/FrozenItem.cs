/*
 * Freezing area item. Init plays the idle animation, ActiveItem plays the freeze animation,
 * particles and sound, and while its trigger is active each entering enemy gets a slow by the same
 * rule as OilExplosion: a stronger slow replaces the existing one, an equal one restarts it, and
 * flying enemies are not exempt. OnFinishAnim schedules Reset three seconds later, and Reset stops
 * the particles and pushes the item back to the ItemSpawner pool.
 */
using UnityEngine;
using Unit.Item;
using Unit.Enemy;
public class FrozenItem : BaseItem
{
     /// <summary>
     /// Template used for its pool id and its slowScale in the comparison; the new status gets this
     /// item's duration and slowScale.
     /// </summary>
     public SlowStatus myStatus;
     public float duration;
     public float slowScale;
     public Animator myAnim;
     public ParticleSystem myPS;
     AudioSource audioSource;
     void Awake()
     {
          audioSource = GetComponent<AudioSource>();
     }
     public override void Init()
     {
          myAnim.Play("item_idle");
     }
     public override void ActiveItem()
     {
          myAnim.Play("item_freeze");
          myPS.Play();
          // Relies on Awake having found an AudioSource on the same object.
          audioSource.Play();
     }
     public override void Reset()
     {
          // Drops any Reset still scheduled by OnFinishAnim, so an early reset is not followed by
          // a second push.
          CancelInvoke();
          myPS.Stop();
          SingletonMonoBehaviour<ItemSpawner>.Instance.PushItem(this);
     }
     void OnTriggerEnter2D(Collider2D other)
     {
          if (other.tag == "enemy")
          {
               EnemyController enemy = other.GetComponent<EnemyController>();
               bool needsNewSlow = true;
               for (int i = 0; i < enemy.status.Count; i++)
               {
                    if (enemy.status[i].tag == "slow")
                    {
                         needsNewSlow = false;
                         SlowStatus temp = (SlowStatus)enemy.status[i];
                         // Existing 0.2 slow and template 0.5: the old one expires and a new one
                         // with this item's slowScale runs for duration seconds.
                         if (myStatus.slowScale > temp.slowScale)
                         {
                              temp.Expire();
                              SlowStatus slow = (SlowStatus)
                               SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(myStatus.id);
                              slow.timeOfEffect = duration;
                              slow.slowScale = slowScale;
                              slow.myHost = enemy;
                              slow.Init();
                         }
                         else if (myStatus.slowScale == temp.slowScale)
                         {
                              temp.Rewind();
                         }
                    }
               }
               if (needsNewSlow)
               {
                    SlowStatus slow = (SlowStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(myStatus.id);
                    slow.timeOfEffect = duration;
                    slow.slowScale = slowScale;
                    slow.myHost = enemy;
                    slow.Init();
               }
          }
     }
     void  OnFinishAnim()
     {
          Invoke("Reset", 3);
     }
}
