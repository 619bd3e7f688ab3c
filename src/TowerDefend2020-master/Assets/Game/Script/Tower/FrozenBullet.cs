/*
 * A slow bullet that acts on hitting its exact target. It expires the target's slow statuses and
 * applies a pooled FrozenStatus for timeSlow seconds, with shatterRate as its chance to break.
 */
using UnityEngine;
using Unit.Bullet;

public class FrozenBullet : SlowBullet
{
    public int shatterRate;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (target == null) {
            return;
        }

        if (other.tag == "enemy" && other.gameObject.GetInstanceID() == target.gameObject.GetInstanceID())
        {
            // Cancels all pending invokes and drops to layer 0 so no further hits happen before
            // pooling.
            CancelInvoke();
            collide = true;
            gameObject.layer = 0;

            for(int i=0; i<target.status.Count; i++) {
                if(target.status[i].tag == "slow") {
                    SlowStatus temp = (SlowStatus)target.status[i];
                    temp.Expire();
                }
            }

            // Uses the mySlowStatus id, so that id must map to a FrozenStatus in the status pool.
            FrozenStatus f = (FrozenStatus)SingletonMonoBehaviour<StatusSpawner>.Instance.GetStatus(mySlowStatus.id);
            f.timeOfEffect = timeSlow;
            f.myHost = target;
            f.chanceToBeBroken = shatterRate;
            f.Init();
            SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(this);
        }
    }
}
