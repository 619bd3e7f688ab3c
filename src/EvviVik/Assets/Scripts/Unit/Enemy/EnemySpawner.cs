/*
 * Pools enemies in 23 lists, one per enemy id. GetEnemy reuses the most recently pushed enemy of
 * that id, or loads the prefab from Resources when the list is empty, and parents the enemy under
 * the spawner. PushEnemy deactivates an enemy, which runs its OnDisable reset, and files it under
 * its own id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Unit.Enemy
{
     public class EnemySpawner : SingletonMonoBehaviour<EnemySpawner>
     {
          List<List<EnemyController>> poolEnemy = new List<List<EnemyController>>();
          public EnemySpawner()
          {
               // Creates lists for ids 0 to 22; the clamp in GetEnemy and the indexing in
               // PushEnemy rely on this count.
               for (int i = 0; i < 23; i++)
               {
                    List<EnemyController> listChild = new List<EnemyController>();
                    poolEnemy.Add(listChild);
               }
          }
          void Awake()
          {
          }
          public EnemyController GetEnemy(int id)
          {
               // Any id above 22 is served as id 22; a negative id would fail when it indexes the
               // list.
               if (id > 22)
                    id = 22;
               EnemyController enemy = null;
               if (id >= poolEnemy.Count)
               {
                    enemy = InstantiateEnemy(id);
               }
               else if (poolEnemy[id].Count == 0)
               {
                    enemy = InstantiateEnemy(id);
               }
               else
               {
                    // Takes the last element, so the most recently pushed enemy is reused first.
                    enemy = poolEnemy[id][poolEnemy[id].Count - 1];
                    enemy.gameObject.SetActive(true);
                    poolEnemy[id].Remove(enemy);
               }
               enemy.transform.parent = transform;
               return enemy;
          }
          EnemyController InstantiateEnemy(int id)
          {
               GameObject insEnemy = (GameObject)Instantiate(Resources.Load(Constant.PrefabPath.Enemy(id)));
               EnemyController enemy = insEnemy.GetComponent<EnemyController>();
               return enemy;
          }
          public void PushEnemy(EnemyController enemy)
          {
               enemy.gameObject.SetActive(false);
               // Files the enemy by its id field, which must lie in 0 to 22 to index a list.
               poolEnemy[enemy.id].Add(enemy);
          }
     }
}
