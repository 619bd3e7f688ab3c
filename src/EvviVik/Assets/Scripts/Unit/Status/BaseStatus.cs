/*
 * Base of timed effects attached to an enemy. Callers set timeOfEffect, myHost and any subclass
 * fields before Init, which parents the status to the host at its effectPoint, adds it to the
 * host's status list and schedules Expire. Expire reparents it to the StatusSpawner, unregisters
 * it from a host that still exists and pushes it back to the pool. Rewind restarts the full
 * duration.
 */
using UnityEngine;
using Unit.Enemy;

namespace Unit.Status
{
     public class BaseStatus : MonoBehaviour
     {
          public float timeOfEffect;
          public int id;
          public EnemyController myHost;
          public virtual void Init()
          {
               transform.parent = myHost.transform;
               transform.position = myHost.effectPoint.position;
               myHost.status.Add(this);
               Invoke("Expire", timeOfEffect);
          }
          public virtual void Expire()
          {
               transform.parent = SingletonMonoBehaviour<StatusSpawner>.Instance.transform;
               if (myHost)
                    myHost.status.Remove(this);
               CancelInvoke("Expire");
               SingletonMonoBehaviour<StatusSpawner>.Instance.PushStatus(this);
          }
          /// <summary>
          /// Restarts the timer at full length instead of adding time: with timeOfEffect 3, a
          /// rewind 2 seconds in ends the effect 3 seconds later.
          /// </summary>
          public virtual void Rewind()
          {
               CancelInvoke("Expire");
               Invoke("Expire", timeOfEffect);
          }
     }
}
