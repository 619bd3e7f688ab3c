/*
 * Frozen variant of SlowStatus that sits slightly in front of the host and may shatter it when it
 * expires. Init repeats the SlowStatus setup without the tint and with z offset -0.1. Expire rolls
 * chanceToBeBroken as a percent: on a hit it plays "break", hides the host, applies damage of
 * 999999 and unregisters itself without being pooled; otherwise it ends like a normal slow.
 */
using Unit.Status;
using UnityEngine;

public class FrozenStatus : SlowStatus
{
     public int chanceToBeBroken;
     public override void Expire()
     {
          int rand = Random.Range(0, 100);
          // Random.Range(0, 100) gives 0 to 99, so a chanceToBeBroken of 25 shatters on 25 of 100
          // expiries.
          if (rand < chanceToBeBroken)
          {
               myAnim.Play("break");
               // Color components are clamped to 1, so this is white with alpha 0, which hides the
               // host sprite.
               myHost.myRenderer.color = new Color(255, 255, 255, 0);
               // Kills the host through its normal death path when its health is above zero.
               myHost.TakeDamage(999999);
               myHost.status.Remove(this);
               myHost.animator.speed = 1;
          }
          else
          {
               base.Expire();
          }
     }
     public override void Init()
     {
          transform.parent = myHost.transform;
          transform.position = myHost.transform.position + new Vector3(0, 0, -0.1f);
          transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
          myHost.status.Add(this);
          Invoke("Expire", timeOfEffect);
          myHost.speed = myHost.originSpeed * (1 - slowScale);
          myHost.animator.speed = 1 - slowScale;
          myAnim.Play("start");
     }
     /// <summary>
     /// Reparents and pools the status without touching the host's speed, tint or status list.
     /// </summary>
     void Expire2()
     {
          transform.parent = SingletonMonoBehaviour<StatusSpawner>.Instance.transform;
          SingletonMonoBehaviour<StatusSpawner>.Instance.PushStatus(this);
     }
}
