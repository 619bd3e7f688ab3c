/*
 * Sends a hand out along a line renderer toward the target enemy and freezes the enemy when the
 * hand reaches it. It then reels the hand back toward the launcher, dragging the enemy along if it
 * was caught. Init schedules the pull-back for 0.5 seconds later and StopPullBack 0.5 seconds
 * after that. StopPullBack restores the enemy's movement, hides the arm and returns the bullet to
 * the pool. Update reads target every frame, so target must be set while the component runs.
 */
using UnityEngine;
using DG.Tweening;
using Unit.Bullet;
using Unit.Enemy;

public class BotArm : BaseBullet
{
    public GameObject hand;
    public LineRenderer arm;
    public bool isActive;
    public bool gotcha;
    public bool pullBack;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        arm.sortingLayerName = "tower n enemy";
    }

    // Update is called once per frame
    void Update()
    {
        if (!pullBack)
        {
            if(!gotcha) {
                Vector3 dir = target.effectPoint.position - hand.transform.position;

                // Within 0.1 units, the hand snaps to the enemy's effect point and latches on.
                if(dir.magnitude < 0.1f) {
                    gotcha = true;
                    hand.transform.position = target.effectPoint.position;

                    // Expires any slow status on the enemy before its speed and animation are set
                    // to zero.
                    for(int i = 0; i < target.status.Count; i++) {
                        if(target.status[i].CompareTag("slow")) {
                            target.status[i].Expire();
                        }
                    }

                    target.speed = 0;
                    target.animator.speed = 0;
                }
                else {
                    // Turns the hand to face the enemy, moves it speed units per second, and keeps
                    // the arm's end point on the hand.
                    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    hand.transform.rotation = Quaternion.Euler(0f, 0f, angle);
                    hand.transform.position += dir.normalized * Time.deltaTime * speed;
                    arm.SetPosition(1, hand.transform.position);
                }
            }
        }
        else
        { 
            //Pull back
            Vector3 dir = transform.position - hand.transform.position;
            // The hand stops moving once it is within 0.1 units of the launcher, and a caught
            // enemy is moved by the same step each frame.
            if (dir.magnitude > 0.1f) {
                hand.transform.position += dir.normalized * Time.deltaTime * speed;
                arm.SetPosition(1, hand.transform.position);
                if(gotcha)
                    target.transform.position = target.transform.position + dir.normalized * Time.deltaTime * speed;
            }
        }
    }

    void RestoreTargetMovement() {
       
        target.animator.speed = 1;

        // A dying enemy keeps speed 0, while any other enemy gets its originSpeed back.
        if (target.animationState != EnemyController.AnimationState.Die)
        {
            target.speed = target.originSpeed;
        }

        arm.enabled = false;
       SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
    }

    public override void Init()
    {
        if (target) {
            arm.SetPosition(0, transform.position);
            arm.SetPosition(1, transform.position);
            arm.enabled = true;
            gotcha = false;
            pullBack = false;

            // The reach phase lasts 0.5 seconds; if the hand has not latched by then, it returns
            // empty.
            Invoke("StartPullBack", 0.5f);
        }
        else
        {
            SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
        }
    }

    public override void Reset()
    {
        hand.transform.DOKill();

        if (target) {
            target.transform.DOKill();
        }

        arm.enabled = false;
        gotcha = false;
        pullBack = false;
    }

    void StartPullBack() {
        pullBack = true;
        Invoke("StopPullBack", 0.5f);
    }

    void StopPullBack() {
        RestoreTargetMovement();
    }
}
