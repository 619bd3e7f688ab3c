/*
 * Drives a pooled enemy: it follows the waypoints of a gate, turns them into directional move
 * animations, takes damage, pays rewards on death and goes back to the EnemySpawner pool. A spawn
 * follows Init, which sets up the path through StartSetPoint and then StartMove; after that
 * UpdateMove advances the enemy each frame. The path ends either in OnCompletedMission, when the
 * last waypoint is reached, or in TakeDamage bringing health to zero, which leads to OnDeath two
 * seconds later. The status list is shared with the status classes, which add and remove
 * themselves and change speed and animator speed. Reset returns every field to its spawn state for
 * reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using Gameplay;
using Unit.Status;
using UnityEngine.UI;
using MovementEffects;

namespace Unit.Enemy
{
     public class EnemyController : MonoBehaviour
     {
          public enum AnimationState
          {
               None,
               MoveRight,
               MoveLeft,
               MoveUp,
               MoveDown,
               Die
          }
          public ENEMY_TYPE MY_TYPE;
          public enum ENEMY_TYPE : int
          {
               NORMAL,
               FLY
          }
          public enum EnemySize : int
          {
               Small,
               Normal,
               Large,
               Boss,
               Enemy3,
               Bird,
               Enemy2,
               Spider,
               Enemy0
          }
          public int id;
          public string myName;
          /// <summary>
          /// Base speed; speed is the live value that slow statuses lower and restore from this
          /// one.
          /// </summary>
          public float originSpeed;
          public float speed;
          public int goldBonus;
          public int life;
          public string description;

          public int gemDrop;
          public int dropRate;
          public List<BaseStatus> status = new List<BaseStatus>();
          /// <summary>
          /// Spawn waypoint with z derived from y, and the place the enemy is put at start.
          /// </summary>
          protected Vector3 lastPoint;

          [HideInInspector]
          public Vector3 targetPoint;
          [HideInInspector]
          public Vector3 dir;
          public Transform effectPoint;
          /// <summary>
          /// Compared against a squared distance, so 0.0025 means the enemy counts as arrived
          /// within 0.05 units.
          /// </summary>
          public float closeDistance = 0.0025f;
          public bool isMoving;
          public float totalHealthPoint;
          public float currentHealthPoint;
          public Image healthBar;
          public Animator animator;
          public Animator textAnim;
          public Text gemText;
          public SpriteRenderer myRenderer;
          public AnimationState animationState;
          /// <summary>
          /// Waypoints for the current gate; index 0 is the spawn point, which is why
          /// indexOfTargetPoint starts and resets at 1.
          /// </summary>
          protected List<Vector3> listPoint = new List<Vector3>();
          protected int indexOfTargetPoint = 1;
          protected float distance;
          public EnemySize enemySize;
          /// <summary>
          /// Guards OnCompletedMission so that the end of the path is reported only once.
          /// </summary>
          bool isComplete;
          protected IEnumerator<float> coroutine;
          void Awake()
          {
               gameObject.tag = Constant.Tag.Enemy;
          }
          void Start()
          {
               currentHealthPoint = totalHealthPoint;
          }
          /// <summary>
          /// Restores spawn state for reuse: speed, health, animation, tint and layer 10, which
          /// death and completion set to 0. Remaining statuses have their invokes cancelled and go
          /// back to the StatusSpawner before the list is cleared. The last CancelInvoke drops a
          /// pending OnDeath or Push.
          /// </summary>
          protected void Reset()
          {
               distance = 0;
               speed = originSpeed;
               isMoving = false;
               indexOfTargetPoint = 1;
               currentHealthPoint = totalHealthPoint;
               animationState = EnemyController.AnimationState.None;
               animator.speed = 1;
               myRenderer.flipX = false;
               myRenderer.color = Color.white;
               healthBar.fillAmount = 1;
               gameObject.layer = 10;
               isComplete = false;
               for (int i = 0; i < status.Count; i++)
               {
                    status[i].CancelInvoke();
                    SingletonMonoBehaviour<StatusSpawner>.Instance.PushStatus(status[i]);
               }
               status.Clear();
               CancelInvoke();
          }
          /// <summary>
          /// Loads the waypoints of the gate; with fewer than two points nothing is set, and the
          /// enemy keeps its current position and target.
          /// </summary>
          protected void StartSetPoint(int gate)
          {
               listPoint = Singleton<GameData>.Instance.GetLinePoint(gate);
               if (listPoint.Count > 1)
               {
                    lastPoint = listPoint[0];
                    // z is taken from y (y 2 gives z 0.2), so depth follows vertical position.
                    lastPoint.z = lastPoint.y / 10;
                    // The first target gets a random offset of up to 0.3 units on x and y, which
                    // spreads enemies that share a path.
                    targetPoint = listPoint[1] + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f));
                    targetPoint.z = targetPoint.y / 10;
                    transform.position = lastPoint;
                    ChangeMoveAnimation(targetPoint);
               }
          }
          void Update()
          {
               UpdateMove();
          }
          /// <summary>
          /// Health and speed are set again here as well as in Reset, so a fresh or pooled enemy
          /// starts full; StartMove runs even if the path was too short to set.
          /// </summary>
          public virtual void Init(int gate)
          {
               gemText.text = "+" + gemDrop;
               speed = originSpeed;
               currentHealthPoint = totalHealthPoint;
               StartSetPoint(gate);
               StartMove();
          }
          /// <summary>
          /// Moves at most speed times deltaTime toward targetPoint per frame and adds that amount
          /// to distance. On arrival it either moves on to the next waypoint, with a new random
          /// offset and y-based z, or reports the end of the path.
          /// </summary>
          protected void UpdateMove()
          {
               if (!isMoving)
                    return;
               float distancePerFrame = speed * Time.deltaTime;
               transform.position = Vector3.MoveTowards(transform.position, targetPoint, distancePerFrame);
               distance += distancePerFrame;
               if ((transform.position - targetPoint).sqrMagnitude < closeDistance)
               {
                    // Still true on later frames, because isMoving stays set and the enemy stays
                    // at the last point; the isComplete flag absorbs these repeated calls.
                    if (indexOfTargetPoint >= listPoint.Count - 1)
                    {
                         OnCompletedMission();

                    }
                    else
                    {
                         indexOfTargetPoint++;
                         targetPoint = listPoint[indexOfTargetPoint] + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f));
                         targetPoint.z = targetPoint.y / 10;
                         ChangeMoveAnimation(targetPoint);
                    }
               }
          }
          /// <summary>
          /// Reports the escape to GameplayManager, moves the enemy to layer 0 and returns it to
          /// the pool 0.1 seconds later through Push.
          /// </summary>
          protected void OnCompletedMission()
          {
               if (isComplete)
                    return;
               isComplete = true;
               SingletonMonoBehaviour<GameplayManager>.Instance.OnEnemyCompletedMission();
               gameObject.layer = 0;
               Invoke("Push", 0.1f);
          }
          void Push()
          {
               SingletonMonoBehaviour<EnemySpawner>.Instance.PushEnemy(this);
          }
          public void StartMove()
          {
               isMoving = true;
          }

          /// <summary>
          /// Uses the same angle sectors as Boss2's attack: above 120 degrees left, 60 to 120 up,
          /// -60 to 60 right, -120 to -60 down, otherwise left. A trigger fires only when the state
          /// changes, so consecutive waypoints in the same direction do not restart the animation.
          /// </summary>
          protected void ChangeMoveAnimation(Vector3 targetPoint)
          {
               dir = targetPoint - transform.position;
               float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
               if (angle > 120f)
               {
                    if (animationState != EnemyController.AnimationState.MoveLeft)
                    {
                         animator.SetTrigger("move_left");
                         animationState = EnemyController.AnimationState.MoveLeft;
                    }
               }
               else if (angle > 60f)
               {
                    if (animationState != EnemyController.AnimationState.MoveUp)
                    {
                         animator.SetTrigger("move_up");
                         animationState = EnemyController.AnimationState.MoveUp;
                    }
               }
               else if (angle > -60f)
               {
                    if (animationState != EnemyController.AnimationState.MoveRight)
                    {
                         animator.SetTrigger("move_right");
                         animationState = EnemyController.AnimationState.MoveRight;
                    }
               }
               else if (angle > -120f)
               {
                    if (animationState != EnemyController.AnimationState.MoveDown)
                    {
                         animator.SetTrigger("move_down");
                         animationState = EnemyController.AnimationState.MoveDown;
                    }
               }
               else
               {
                    if (animationState != EnemyController.AnimationState.MoveLeft)
                    {
                         animator.SetTrigger("move_left");
                         animationState = EnemyController.AnimationState.MoveLeft;
                    }
               }
          }
          /// <summary>
          /// Works only while health is above zero, so hits on a dying enemy do nothing.
          /// </summary>
          public void TakeDamage(float damage)
          {
               if (currentHealthPoint > 0)
               {
                    currentHealthPoint -= damage;
                    // Clamping keeps health in [0, totalHealthPoint]: with total 100 and current
                    // 30, a hit of 50 gives -20, which is clamped to exactly 0, so the equality
                    // test below holds; a negative damage heals at most to full.
                    currentHealthPoint = Mathf.Clamp(currentHealthPoint, 0f, totalHealthPoint);
                    healthBar.fillAmount = currentHealthPoint / totalHealthPoint;
                    if (currentHealthPoint == 0)
                    {
                         // The death animation faces the last horizontal move; after an up, down
                         // or no move, left or right is chosen at random.
                         if (animationState == AnimationState.MoveLeft)
                         {
                              animator.SetTrigger("die_left");
                         }
                         else if (animationState == AnimationState.MoveRight)
                         {
                              animator.SetTrigger("die_right");
                         }
                         else
                         {
                              int rdir = Random.Range(0, 2);
                              if (rdir == 0)
                                   animator.SetTrigger("die_left");
                              else
                                   animator.SetTrigger("die_right");
                         }

                         animationState = EnemyController.AnimationState.Die;
                         // Random.Range with ints returns 0 to 99, so dropRate is a percentage: 30
                         // drops gems on 30 of 100 deaths, 0 never does, and 100 always does.
                         int rand = Random.Range(0, 100);
                         if (rand < dropRate)
                         {
                              textAnim.Play("up");
                              SingletonMonoBehaviour<GameplayManager>.Instance.gemEarned += gemDrop;
                         }
                         isMoving = false;
                         Singleton<GameData>.Instance.Gold += goldBonus;
                         UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);
                         // Layer 0 is set at once and OnDeath only 2 seconds later, which leaves
                         // time for the death animation; Reset restores layer 10.
                         gameObject.layer = 0;
                         Invoke("OnDeath", 2f);
                         PlayDeadSound();
                    }
               }
          }
          /// <summary>
          /// Chooses the death sound event from enemySize; any value without a case plays nothing.
          /// </summary>
          void PlayDeadSound()
          {
               switch (enemySize)
               {
                    case EnemySize.Small:
                         ApplicationEvent.EnemySound.SmallDead.Invoke();
                         break;
                    case EnemySize.Normal:
                         ApplicationEvent.EnemySound.NormalDead.Invoke();
                         break;
                    case EnemySize.Large:
                         ApplicationEvent.EnemySound.LargeDead.Invoke();
                         break;
                    case EnemySize.Boss:
                         ApplicationEvent.EnemySound.BossDead.Invoke();
                         break;
                    case EnemySize.Enemy3:
                         ApplicationEvent.EnemySound.Enemy3Dead.Invoke();
                         break;
                    case EnemySize.Bird:
                         ApplicationEvent.EnemySound.BirdDie.Invoke();
                         break;
                    case EnemySize.Enemy2:
                         ApplicationEvent.EnemySound.Enemy2Die.Invoke();
                         break;
                    case EnemySize.Spider:
                         ApplicationEvent.EnemySound.SpiderDie.Invoke();
                         break;
                    case EnemySize.Enemy0:
                         ApplicationEvent.EnemySound.Enemy0Die.Invoke();
                         break;
                    default:
                         break;
               }
          }
          /// <summary>
          /// Expires the statuses, counts the kill in UserData, returns the enemy to the pool and
          /// resets it.
          /// </summary>
          protected virtual void OnDeath()
          {
               for (int i = 0; i < status.Count; i++)
               {
                    status[i].Expire();
               }
               Singleton<UserData>.Instance .EnemyKilled ++;
               SingletonMonoBehaviour<EnemySpawner>.Instance.PushEnemy(this);
               Reset();
          }
          /// <summary>
          /// Sum of speed times deltaTime over moving frames, which measures how far along the path
          /// the enemy is.
          /// </summary>
          public float GetDistance()
          {
               return distance;
          }
          /// <summary>
          /// These two handlers keep the active-enemy count in GameData equal to enabled enemies,
          /// since pooling toggles the GameObject.
          /// </summary>
          void OnEnable()
          {
               Singleton<GameData>.Instance.NumberOfEnemyActive++;
          }
          void OnDisable()
          {
               Singleton<GameData>.Instance.NumberOfEnemyActive--;
               Reset();
          }
     }

}
