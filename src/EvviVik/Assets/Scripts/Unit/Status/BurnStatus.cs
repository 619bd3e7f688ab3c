/*
 * Damage over time: it deals damPerSec to the host once per second, starting one second after
 * Init, until Expire. With timeOfEffect 3.5 and damPerSec 10, ticks land at 1, 2 and 3 seconds for
 * 30 damage.
 */
using UnityEngine;
using Unit.Status;

public class BurnStatus : BaseStatus
{
     public float damPerSec;
     public override void Init()
     {
          base.Init();
          InvokeRepeating("DealDamage", 1, 1);
     }
     public override void Rewind()
     {
          base.Rewind();
          CancelInvoke("DealDamage");
          // Restarts the tick phase as well, so a rewind half a second before a tick delays that
          // tick by a full second.
          InvokeRepeating("DealDamage", 1, 1);
     }
     public override void Expire()
     {
          base.Expire();
          CancelInvoke("DealDamage");
     }
     private void DealDamage()
     {
          // Skips ticks while the host is destroyed or inactive, for example after it has been
          // pooled.
          if (myHost && myHost.gameObject.activeInHierarchy)
          {
               myHost.TakeDamage(damPerSec);
          }
     }
}
