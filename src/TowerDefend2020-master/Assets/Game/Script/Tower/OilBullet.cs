/*
 * Lobs an oil projectile to where the target should be 0.7 seconds ahead. On landing it spawns a
 * pooled OilExplosion there with zero damage and radius 1, then returns itself to the pool.
 */
using UnityEngine;
using DG.Tweening;
using Unit.Bullet;
using Unit.Explosion;

public class OilBullet : BaseBullet
{
    public OilExplosion explosion;
    Vector3 des;
    
    public override void Init()
    {
        if(target) {
            // The two deltaTime factors cancel, leaving position plus direction times speed times
            // 0.7, which is the flight time.
            des = target.transform.position + target.dir.normalized * target.speed * Time.deltaTime * (0.7f / Time.deltaTime);
            gameObject.layer = 0;
            float dist = Vector3.Distance(des, transform.position);
            // Jump height is 0.8 of the distance when the start is at most half a unit above the
            // target point, and 1.1 otherwise.
            if (transform.position.y <= des.y + 0.5f) {
                transform.DOJump(des, dist * 0.8f, 1, 0.7f).OnComplete(OnFinishMoving);
            }
            else {
                transform.DOJump(des, dist * 1.1f, 1, 0.7f).OnComplete(OnFinishMoving);
            }
        }
        else {
            // With no target, the bullet goes straight back to the pool without flying.
            SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
        }
    }

    public override void Reset()
    {
        target = null;
        gameObject.layer = 0;
        transform.DOKill();
        CancelInvoke();
    }

    private void OnFinishMoving()
    {
        // The cast means explosion.id must map to an OilExplosion in the explosion pool.
        OilExplosion temp = (OilExplosion)SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(explosion.id);
        temp.Init(0f, 1f);
        temp.gameObject.SetActive(true);
        temp.transform.position = transform.position;
        temp.myAnimator.Play("explosion");
        SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
    }

    private void OnDisable()
    {
        Reset();
    }
}
