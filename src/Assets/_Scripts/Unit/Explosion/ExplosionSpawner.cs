/*
 * Keeps reusable explosion objects in one list per explosion id. GetExplosion hands out a stored
 * one when available and otherwise creates one from its Resources prefab. PushExplosion
 * deactivates an explosion and files it under its id for the next GetExplosion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unit.Explosion
{
    public class ExplosionSpawner : SingletonMonoBehaviour<ExplosionSpawner>
    {
        private List<List<BaseExplosion>> poolExplosion = new List<List<BaseExplosion>>();

        /// <summary>
        /// Ids 0 to 9 get a list up front; PushExplosion adds lists for higher ids.
        /// </summary>
        public ExplosionSpawner()
        {
            int size = 10;
            for (int i = 0; i < size; ++i)
            {
                poolExplosion.Add(new List<BaseExplosion>());
            }
        }

        /// <summary>
        /// Takes the last stored instance for the id, or instantiates one when the id has no list
        /// or its list is empty. Stored instances come back inactive, since only new ones are
        /// activated here.
        /// </summary>
        public BaseExplosion GetExplosion(int id)
        {
            BaseExplosion explosion = null;
            if (id >= poolExplosion.Count)
            {
                explosion = InstantiateExplosion(id);
            }
            else if (poolExplosion[id].Count == 0)
            {
                explosion = InstantiateExplosion(id);
            }
            else
            {
                explosion = poolExplosion[id][poolExplosion[id].Count - 1];
                poolExplosion[id].Remove(explosion);
            }

            explosion.transform.parent = transform;
            return explosion;
        }

        private BaseExplosion InstantiateExplosion(int id)
        {
            GameObject newExplosion = (GameObject)Instantiate(Resources.Load(Constant.PrefabPath.Explosion(id)));
            BaseExplosion script = newExplosion.GetComponent<BaseExplosion>();
            script.gameObject.SetActive(true);
            return script;
        }

        public void PushExplosion(BaseExplosion explosion)
        {
            if (explosion != null)
            {
                explosion.gameObject.SetActive(false);
                // Grows the outer list to fit the id: with 10 lists, id 12 adds three.
                while (explosion.id >= poolExplosion.Count)
                {
                    poolExplosion.Add(new List<BaseExplosion>());
                }
                poolExplosion[explosion.id].Add(explosion);
            }
        }
    }
}
