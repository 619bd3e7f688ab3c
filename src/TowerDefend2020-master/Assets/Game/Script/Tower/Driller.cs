/*
 * Flies to a destination in 0.7 seconds and then plays a setup animation. CreateSpikeTrap takes a
 * pooled SpikeTrap, gives it this driller's damage, duration and position, starts it, and returns
 * the driller to the pool.
 */
using UnityEngine;
using Unit.Bullet;
using DG.Tweening;

public class Driller : BaseBullet
{
    public Animator myAnim;
    public SpikeTrap mySpike;
    public float damage;
    public float duration;

    public void Init(Vector3 des) {

        myAnim.Play("fly");
        Vector3[] wayPoint = new Vector3[2];
        Vector3 temp;
        temp = new Vector3();
        temp.x = (transform.position.x + des.x) / 2f;
        temp.y = des.y + 4;
        // z follows the peak height: with des.y at 2, the peak y is 6 and z is 0.6.
        temp.z = temp.y / 10f;
        wayPoint[1] = des;
        wayPoint[0] = temp;
        transform.DOPath(wayPoint, 0.7f, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetLookAt(0f).OnComplete(Setup);
    }

    private void Setup() {
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        myAnim.Play("setup");
    }

    private void CreateSpikeTrap() {
        // The cast means mySpike.id must map to a SpikeTrap prefab in the bullet pool.
        SpikeTrap temp = (SpikeTrap)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(mySpike.id);
        temp.damage = damage;
        temp.duration = duration;
        temp.transform.position = transform.position;
        temp.Init();
        SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
    }
}
