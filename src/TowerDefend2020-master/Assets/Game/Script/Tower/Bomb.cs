/*
 * Lobs a bomb to a given point in 0.7 seconds. On landing it spawns a pooled explosion there with
 * the tower's damage and this bomb's radius, then returns itself to the bullet pool a tenth of a
 * second later.
 */
using UnityEngine;
using Unit.Bullet;
using DG.Tweening;
using Unit.Explosion;
using Unit.Enemy;

public class Bomb : BaseBullet
{
    public BaseExplosion myExplosion;
    public float radius;
    AudioSource audioSource;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
    }

    public void Init2(Vector3 des) {

        gameObject.layer = 0;
        float dist = Vector3.Distance(des, transform.position);
        // Jump height is 0.8 of the distance when the start is no more than half a unit above the
        // destination, and 0.9 otherwise; a 10-unit throw peaks 8 or 9 units high.
        if(transform.position.y <= des.y + 0.5f) {
            transform.DOJump(des, dist * 0.8f, 1, 0.7f).OnComplete(OnFinishMoving);
        }
        else {
            transform.DOJump(des, dist * 0.9f, 1, 0.7f).OnComplete(OnFinishMoving);
        }

        audioSource.Play();
    }

    private void OnFinishMoving()
    {
        // The explosion pool is keyed by the id on the myExplosion prefab reference.
        BaseExplosion temp = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(myExplosion.id);      
        temp.Init(myTower.damage, radius);
        temp.gameObject.SetActive(true);
        temp.transform.position = transform.position;
        temp.myAnimator.Play("explosion");

        Invoke("Hide", 0.1f);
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
        target = null;
        gameObject.layer = 0;
        transform.DOKill();
        CancelInvoke();
    }
}
