/*
 * Handles a pooled area explosion that damages enemies entering its circle trigger for a short
 * window. Init sets damage and radius, enables the collider and schedules DisableCollider after
 * timeDamage. OnEnable starts a coroutine tagged "explode" that returns the explosion to the
 * ExplosionSpawner after timeLife and plays the audio, if any. Reset2 stops that coroutine and any
 * pending invokes.
 */
using UnityEngine;
using MovementEffects;
using System.Collections.Generic;
using Unit.Enemy;

namespace Unit.Explosion
{
     public class BaseExplosion : MonoBehaviour
     {
          float damage;
          public int id;
          public CircleCollider2D circleCollider;
          public Animator myAnimator;
          /// <summary>
          /// Seconds from activation until the explosion goes back to the pool; with the defaults
          /// the 0.1 s damage window ends first.
          /// </summary>
          public float timeLife = 0.2f;
          public float timeDamage = 0.1f;
          AudioSource audioSource;

          void Awake()
          {
               audioSource = GetComponent<AudioSource>();
          }
          public virtual void Init(float dam, float radius)
          {

               damage = dam;
               circleCollider.radius = radius;
               circleCollider.enabled = true;
               Invoke("DisableCollider", timeDamage);
               myAnimator.SetTrigger(Animator.StringToHash("explode"));
          }
          /// <summary>
          /// Each enemy collider that enters while the collider is enabled takes the damage once
          /// per entry.
          /// </summary>
          void OnTriggerEnter2D(Collider2D collision)
          {
               if (collision.tag == "enemy")
               {
                    EnemyController enemy = collision.GetComponent<EnemyController>();
                    enemy.TakeDamage(damage);
               }
          }
          /// <summary>
          /// The return timer starts when the object is activated, not when Init runs.
          /// </summary>
          void OnEnable()
          {
               Timing.RunCoroutine(IEReturnPool(timeLife), "explode");
               if (audioSource != null)
               {
                    audioSource.Play();
               }
          }
          protected void ReturnPool()
          {
               SingletonMonoBehaviour<ExplosionSpawner>.Instance.PushExplosion(this);
          }
          IEnumerator<float> IEReturnPool(float timeLife)
          {
               yield return Timing.WaitForSeconds(timeLife);
               ReturnPool();
          }
          void DisableCollider()
          {
               circleCollider.enabled = false;
          }
          public virtual void Reset2()
          {
               Timing.KillCoroutines("explode");
               CancelInvoke();
          }
     }
}
