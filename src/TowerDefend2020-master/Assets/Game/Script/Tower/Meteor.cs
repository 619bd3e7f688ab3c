/*
 * Drops a meteor onto des over one second, starting 5 units to the right of it and 16 units above.
 * On landing it hides its sprite and particles, spawns a pooled explosion with damage and range
 * there, and returns itself to the pool half a second later.
 */
using UnityEngine;
using DG.Tweening;
using Unit.Bullet;

public class Meteor : BaseBullet
{
    public Vector3 des;
    public SpriteRenderer myRender;
    public ParticleSystem myParticle;
    public Unit.Explosion.BaseExplosion myExplode;
    public float damage;
    public float range;

    public override void Init()
    {
        // Start point: for des at (0, 0), the meteor begins at (5, 16) and travels along (-5,
        // -16).
        transform.position = des + new Vector3(5f, 16f, 0f);
        Vector3 dir = des - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Adds 90 degrees to the travel angle to line the sprite up with its fall.
        transform.rotation = Quaternion.Euler(0f, 0f, angle + 90f);

        myRender.enabled = true;

        myParticle.Play();
        transform.DOMove(des, 1f).OnComplete(OnContactGround);
    }

    private void OnContactGround()
    {
        myRender.enabled = false;
        myParticle.Stop();

        Unit.Explosion.BaseExplosion temp = SingletonMonoBehaviour<Unit.Explosion.ExplosionSpawner>.Instance.GetExplosion(myExplode.id);
        temp.Init(damage, range);
        temp.gameObject.SetActive(true);
        temp.transform.position = transform.position;
        temp.myAnimator.Play("explosion");

        Invoke("Hide", 0.5f);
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
        // Killing the move tween and any pending Hide stops a disabled meteor from exploding or
        // being pushed to the pool later.
        transform.DOKill();
        CancelInvoke();
    }
}
