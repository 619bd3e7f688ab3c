/*
 * Flies a pooled arrow along a curved DOTween path toward where its target should be after ant
 * seconds, with collision switched on only later in the flight. A hit on the exact target deals
 * the tower's damage and returns the arrow to BulletSpawner. A miss shows the end sprite and
 * returns it one second later. Disabling calls Reset, which kills tweens and invokes and clears
 * the target.
 */
using UnityEngine;
using DG.Tweening;
using Unit.Bullet;

public class Arrow : BaseBullet
{
       
    private Vector3 des;
    private Vector3 temp;
    protected bool collide;

    public float ant;
    public Sprite start;
    public Sprite end;
    public SpriteRenderer mySprite;
    Vector3[] wayPoint = new Vector3[2];

    // Use this for initialization
    void Awake()
    {
       
    }

    public override void Init()
    {
        if (target)
        {
            collide = false;
            gameObject.layer = 0;
            // Leads the target: its position plus its normalized direction times its speed times
            // ant, the flight time.
            des = target.transform.position + target.dir.normalized * target.speed * ant;
            temp.x = (transform.position.x + des.x) / 2f;
            // The arc peaks one unit above a higher destination, or half a unit above the start
            // otherwise.
            temp.y = des.y > transform.position.y ? des.y + 1 : transform.position.y + 0.5f;
            temp.z = 0f;
            wayPoint[0] = temp;
            wayPoint[1] = des;

            mySprite.sprite = start;
            // The flight lasts ant seconds, the same time used for the lead above, and
            // OnFinishMoving is scheduled to match it.
            transform.DOPath(wayPoint, ant, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetLookAt(0f).OnWaypointChange(AllowCollide);
            Invoke("OnFinishMoving", ant);

            ApplicationEvent.BulletSound.Arrow.Invoke();
        }
        else
        {
            // With no target, the arrow goes straight back to the pool without flying.
            SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
        }
    }

    private void AllowCollide(int index)
    {
        // Layer 12 is set only once the path index passes 0, so the arrow cannot hit anything
        // during the early part of the flight.
        if(index > 0)
        {
            gameObject.layer = 12;
        }
    }

    private void OnFinishMoving()
    {
        mySprite.sprite = end;
        gameObject.layer = 0;

        if (!collide) {
            Invoke("Hide", 1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (target == null) {
            return;
        }
        // Comparing instance IDs means only the assigned target takes the hit, not any other enemy
        // the arrow crosses.
        if (other.tag == "enemy" && other.gameObject.GetInstanceID() == target.gameObject.GetInstanceID())
        {
            target.TakeDamage(myTower.damage);
            // Cancels the pending miss cleanup so the arrow is not pushed to the pool twice.
            CancelInvoke("Hide");
            collide = true;
            SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
        }
    }

    void Hide()
    {
        SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
    }

    private void OnDisable()
    {
        Reset();
    }

    public override void Reset()
    {
        collide = false;
        gameObject.layer = 0;
        mySprite.sprite = start;
        target = null;
        transform.DOKill();
        CancelInvoke();
    }    
}
