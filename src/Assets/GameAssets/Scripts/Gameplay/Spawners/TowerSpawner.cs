/*
 * Pools tower instances in free lists indexed by id, level and branch. GetTower reuses the most
 * recently returned matching tower or instantiates one from a Resources prefab. PushTower
 * deactivates a tower and files it back under its own id, level and branch. Towers handed out are
 * active and parented under this spawner.
 */
namespace Gameplay.Spawners
{
    using System.Collections.Generic;
    using Constant;
    using Unit.Tower;
    using UnityEngine;

    public class TowerSpawner : SingletonMonoBehaviour<TowerSpawner>
    {
        private List<List<List<List<BaseTower>>>> poolTower = new List<List<List<List<BaseTower>>>>();

        /// <summary>
        /// Builds 4 ids × 6 levels × 3 branches = 72 empty free lists up front.
        /// </summary>
        public TowerSpawner()
        {
            int maxId = 4;
            int maxLevel = 6;
            int maxBranch = 3;

            for (int i = 0; i < maxId; i++)
            {
                List<List<List<BaseTower>>> levels = new List<List<List<BaseTower>>>();

                for (int j = 0; j < maxLevel; j++)
                {
                    List<List<BaseTower>> branches = new List<List<BaseTower>>();

                    for (int k = 0; k < maxBranch; k++)
                    {
                        List<BaseTower> towers = new List<BaseTower>();

                        branches.Add(towers);
                    }

                    levels.Add(branches);
                }

                this.poolTower.Add(levels);
            }
        }

        /// <summary>
        /// An index past the prebuilt ranges skips the pool and instantiates directly; id 4, with
        /// only ids 0 to 3 built, gives a fresh tower. Otherwise the last list entry is taken, so
        /// reuse is last-in, first-out.
        /// </summary>
        public BaseTower GetTower(int id, int level, int branch)
        {
            BaseTower baseTower;

            // Check the range of id
            if (id >= this.poolTower.Count)
            {
                baseTower = this.InstantiateTower(id, level, branch);
            }

            // Check the range of level in tower nth id
            else if (level >= this.poolTower[id].Count)
            {
                baseTower = this.InstantiateTower(id, level, branch);
            }

            // Check the range of branch in tower nth level
            else if (branch >= this.poolTower[id][level].Count)
            {
                baseTower = this.InstantiateTower(id, level, branch);
            }

            // No tower in free list
            else if (this.poolTower[id][level][branch].Count == 0)
            {
                baseTower = this.InstantiateTower(id, level, branch);
            }

            // Get tower from free list
            else
            {
                baseTower = this.poolTower[id][level][branch][this.poolTower[id][level][branch].Count - 1];
                this.poolTower[id][level][branch].Remove(baseTower);
            }

            baseTower.gameObject.SetActive(true);
            baseTower.transform.parent = this.transform;

            return baseTower;
        }

        private BaseTower InstantiateTower(int id, int level, int branch)
        {
            // Init runs only here, on first creation; towers taken back from the pool are not
            // initialised again.
            GameObject towerObject = (GameObject)Instantiate(Resources.Load(PrefabPath.Tower(id, level, branch)));
            BaseTower baseTower = towerObject.GetComponent<BaseTower>();
            baseTower.Init();
            baseTower.gameObject.SetActive(true);

            return baseTower;
        }

        public void PushTower(BaseTower tower)
        {
            tower.gameObject.SetActive(false);
            // The tower's own id, level and branch pick the list, so each must be inside the 4, 6
            // and 3 ranges or the indexing throws.
            this.poolTower[tower.id][tower.level][tower.branch].Add(tower);
        }
    }
}
