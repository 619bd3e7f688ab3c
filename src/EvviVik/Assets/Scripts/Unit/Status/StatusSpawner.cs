/*
 * Pools status effects in lists indexed by id, five in all. GetStatus reuses the last pushed
 * status of an id, or loads the prefab from Resources when the list is empty. PushStatus cancels
 * the pending Expire, deactivates the status and adds it back to its list only after a 0.1 second
 * coroutine, so it cannot be handed out again within that time.
 */
using System.Collections.Generic;
using Unit.Status;
using MovementEffects;
using UnityEngine;

public class StatusSpawner : SingletonMonoBehaviour<StatusSpawner>
{
     public List<List<BaseStatus>> poolStatus = new List<List<BaseStatus>>();
     public StatusSpawner()
     {
          for (int i = 0; i < 5; i++)
          {
               List<BaseStatus> listChild = new List<BaseStatus>();
               poolStatus.Add(listChild);
          }
     }
     public BaseStatus GetStatus(int id)
     {
          BaseStatus status = null;
          // Ids of 5 and above always get a new instance; unlike the other spawners the status is
          // not reparented here, because its Init sets the parent.
          if (id >= poolStatus.Count)
          {
               status = InstantiateStatus(id);
          }
          else if (poolStatus[id].Count == 0)
          {
               status = InstantiateStatus(id);
          }
          else
          {
               status = poolStatus[id][poolStatus[id].Count - 1];
               status.gameObject.SetActive(true);
               poolStatus[id].Remove(status);
          }
          return status;
     }
     BaseStatus InstantiateStatus(int id)
     {
          GameObject insStatus = (GameObject)Instantiate(Resources.Load(Constant.PrefabPath.Status(id)));
          return insStatus.GetComponent<BaseStatus>();
     }
     public void PushStatus(BaseStatus status)
     {
          status.CancelInvoke("Expire");
          status.gameObject.SetActive(false);
          // A status pushed but still waiting is in no list, so a GetStatus during those 0.1
          // seconds loads a new instance if the list is empty.
          Timing.RunCoroutine(Push(status));
     }
     IEnumerator<float> Push(BaseStatus status)
     {
          yield return Timing.WaitForSeconds(0.1f);
          // Indexes by the status id, so it must be 0 to 4.
          poolStatus[status.id].Add(status);
     }
}
