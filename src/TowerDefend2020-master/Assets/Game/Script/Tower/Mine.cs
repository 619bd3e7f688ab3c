/*
 * A thrown mine that jumps to a point. When a non-flying enemy enters its trigger, it runs a
 * coroutine that explodes each small mine 0.2 seconds apart and then the main mine, each blast
 * with damage and radius 1. The coroutine is tagged with the object's instance ID so Reset can
 * kill it along with the jump tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Unit.Bullet;
using Unit.Enemy;
using MovementEffects;
using Unit.Explosion;

public class Mine : BaseBullet
{
    public float damage;
    public Transform[] smallMine;
    public BaseExplosion myExplosion;
    public Animator myAnim;

    bool click;
    private void OnTriggerEnter2D(Collider2D other) {
        EnemyController enemy = other.GetComponent<EnemyController>();

        // click makes sure only the first qualifying enemy starts an explosion sequence.
        if(enemy.MY_TYPE != EnemyController.ENEMY_TYPE.FLY && !click) {
            Timing.RunCoroutine(Explode(), Segment.Update, gameObject.GetInstanceID().ToString());
            click = true;
        }      
    }

    public void Init(Vector3 pos) {

        base.Init();
        click = false;
        gameObject.layer = 0;

        // Reactivates every small mine that an earlier explosion hid.
        for(int i = 0; i < smallMine.Length; i++) {
            smallMine[i].gameObject.SetActive(true);

        }

        float dist = Vector3.Distance(pos, transform.position);
        transform.DOJump(pos, dist * 0.8f, 1, 0.7f);
        myAnim.Play("fly");
    }

    void ChangeLayer() {
        // Switches to layer 12, the same layer Arrow uses while it can hit, and moves the mine 3
        // units along z.
        gameObject.layer = 12;
        transform.position += Vector3.forward*3;
    }

    public override void Reset()
    {
        // Uses the same instance-ID tag as the Explode coroutine, so only this mine's sequence is
        // stopped.
        Timing.KillCoroutines(gameObject.GetInstanceID().ToString());
        transform.DOKill();
    }

    IEnumerator<float> Explode() {
        // With three small mines, the blasts happen at 0, 0.2 and 0.4 seconds and the main blast
        // at 0.6 seconds.
        for(int i = 0; i < smallMine.Length; i++) {
            BaseExplosion temp = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(myExplosion.id);
            temp.gameObject.SetActive(true);
            temp.transform.position = smallMine[i].position;
            smallMine[i].gameObject.SetActive(false);
            temp.Init(damage, 1f);

            yield return Timing.WaitForSeconds(0.2f);
        }

        BaseExplosion temp2 = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(myExplosion.id);
        temp2.gameObject.SetActive(true);
        temp2.transform.position = transform.position;
        temp2.Init(damage, 1f);

        SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
    }
}
