/*
 * Pools items in lists indexed by item id, in the same way as the enemy spawner: GetItem reuses
 * the most recently pushed item of an id or loads its prefab from Resources, and parents it under
 * the spawner. PushItem deactivates an item and files it by id.
 */
using System.Collections.Generic;
using Unit.Item;
using UnityEngine;

public class ItemSpawner : SingletonMonoBehaviour<ItemSpawner>
{
     List<List<BaseItem>> poolItem = new List<List<BaseItem>>();
     public ItemSpawner()
     {
          // Only ids 0 and 1 have lists; any higher id is always loaded new.
          int length = 2;
          for (int i = 0; i < length; i++)
          {
               List<BaseItem> listChild = new List<BaseItem>();
               poolItem.Add(listChild);
          }
     }
     public BaseItem GetItem(int id)
     {
          BaseItem item = null;
          if (id >= poolItem.Count)
          {
               item = InstantiateItem(id);
          }
          else if (poolItem[id].Count == 0)
          {
               item = InstantiateItem(id);
          }
          else
          {
               item = poolItem[id][poolItem[id].Count - 1];
               item.gameObject.SetActive(true);
               poolItem[id].Remove(item);
          }

          // Both reused and new items are parented under the spawner.
          item.transform.parent = transform;
          return item;
     }
     BaseItem InstantiateItem(int id)
     {
          GameObject insItem = (GameObject)Instantiate(Resources.Load(Constant.PrefabPath.Item(id)));
          BaseItem item = insItem.GetComponent<BaseItem>();
          return item;
     }
     public void PushItem(BaseItem item)
     {
          item.gameObject.SetActive(false);
          // Indexes by the item's id, so only items with id 0 or 1 can be pushed.
          poolItem[item.id].Add(item);
     }
}
