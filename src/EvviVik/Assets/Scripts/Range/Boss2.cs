/*
 * Runs a boss enemy that walks the path of its base EnemyController and, whenever its cooldown
 * allows, webs one tower standing inside its trigger range. OnTriggerEnter2D and OnTriggerExit2D
 * keep a list of towers in range. Each Update first steps movement, then, if canAttack is set,
 * SelectTarget picks a victim and Attack plays a directional animation and attaches a pooled
 * WebStatus to that tower. After an attack the boss stops moving and canAttack stays false until
 * ReadyToAttack runs cooldown seconds later.
 */
using Unit.Enemy;
using UnityEngine;
using System.Collections.Generic;
using Unit.Status;
using Unit.Tower;

public class Boss2 : EnemyController
{
     public CircleCollider2D range;
     /// <summary>
     /// Template status: only its id is read, to fetch from the StatusSpawner pool, and Attack
     /// casts the result to WebStatus, so that pool id must hold WebStatus prefabs.
     /// </summary>
     public BaseStatus web;
     public float duration;
     public float cooldown;
     /// <summary>
     /// Cleared after each attack and set again only by ReadyToAttack, which bounds attacks to one
     /// per cooldown seconds.
     /// </summary>
     private bool canAttack = true;
     /// <summary>
     /// Towers inside the trigger range, in entry order; a tower that enters twice is listed twice,
     /// and each exit removes only one copy.
     /// </summary>
     private List<BaseTower> target = new List<BaseTower>();
     private BaseTower victim;
     private void RestoreMovement()
     {
          isMoving = true;
          animationState = AnimationState.None;
          ChangeMoveAnimation(targetPoint);
     }
     void OnTriggerEnter2D(Collider2D other)
     {
          if (other.CompareTag("tower"))
          {
               BaseTower tower = other.GetComponent<BaseTower>();
               target.Add(tower);
          }
     }
     void OnTriggerExit2D(Collider2D other)
     {
          if (other.CompareTag("tower"))
          {
               BaseTower tower = other.GetComponent<BaseTower>();
               target.Remove(tower);
          }
     }
     /// <summary>
     /// Scans from the newest entry backwards, drops towers that are no longer active and enabled,
     /// skips towers whose isDisable is set (for example already webbed), and keeps the first
     /// remaining one; victim stays null when none qualify.
     /// </summary>
     private void SelectTarget()
     {
          victim = null;
          if (target.Count == 0)
               return;
          for (int i = target.Count - 1; i >= 0; i--)
          {
               if (!target[i].isActiveAndEnabled)
               {
                    target.RemoveAt(i);
                    continue;
               }
               if (target[i].isDisable)
                    continue;
               victim = target[i];
               break;
          }

     }
     private void Attack()
     {

          // The direction to the victim becomes an angle in degrees in (-180, 180]: above 120 is
          // left, 60 to 120 up, -60 to 60 right, -120 to -60 down, the rest left again; a tower
          // straight above gives 90 and "attack_up".
          Vector3 dir = victim.transform.position - transform.position;
          float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
          if (angle > 120f)
          {
               animator.SetTrigger("attack_left");
               // Every branch applies the same web, duration seconds long on the victim; only the
               // animation trigger differs.
               var temp = (WebStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(web.id);
               temp.timeOfEffect = duration;
               temp.target = victim;
               temp.Init();
          }
          else if (angle > 60f)
          {
               animator.SetTrigger("attack_up");
               var temp = (WebStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(web.id);
               temp.timeOfEffect = duration;
               temp.target = victim;
               temp.Init();
          }
          else if (angle > -60f)
          {
               animator.SetTrigger("attack_right");
               var temp = (WebStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(web.id);
               temp.timeOfEffect = duration;
               temp.target = victim;
               temp.Init();
          }
          else if (angle > -120f)
          {
               animator.SetTrigger("attack_down");
               var temp = (WebStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(web.id);
               temp.timeOfEffect = duration;
               temp.target = victim;
               temp.Init();
          }
          else
          {
               animator.SetTrigger("attack_left");
               var temp = (WebStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(web.id);
               temp.timeOfEffect = duration;
               temp.target = victim;
               temp.Init();
          }
     }
     /// <summary>
     /// Movement mirrors the base UpdateMove except that later waypoints get no random offset and
     /// no z derived from y.
     /// </summary>
     void Update()
     {
          if (isMoving)
          {
               float distancePerFrame = speed * Time.deltaTime;
               transform.position = Vector3.MoveTowards(transform.position, targetPoint, distancePerFrame);
               distance += distancePerFrame;
               if ((transform.position - targetPoint).sqrMagnitude < closeDistance)
               {
                    if (indexOfTargetPoint >= listPoint.Count - 1)
                    {
                         OnCompletedMission();
                    }
                    else
                    {
                         indexOfTargetPoint++;
                         targetPoint = listPoint[indexOfTargetPoint];
                         ChangeMoveAnimation(targetPoint);
                    }
               }
          }
          if (canAttack)
          {
               SelectTarget();
               // Stopping movement before Attack keeps the boss in place while the attack
               // animation plays.
               if (victim)
               {
                    isMoving = false;
                    Attack();
                    canAttack = false;
                    // Invoked by name, so renaming ReadyToAttack would silently stop the boss from
                    // attacking again.
                    Invoke("ReadyToAttack", cooldown);
               }
          }
     }
     void ReadyToAttack()
     {
          canAttack = true;
     }
}
