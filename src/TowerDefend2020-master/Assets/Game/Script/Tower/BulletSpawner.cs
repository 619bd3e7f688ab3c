/*
 * Pools bullets by id. GetBullet reuses the last pooled instance for that id, or loads the prefab
 * from Resources when none is pooled. PushBullet deactivates a bullet and adds it back to its id's
 * list one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using Unit.Bullet;

public class BulletSpawner : SingletonMonoBehaviour<BulletSpawner>
{
    public List<List<BaseBullet>> poolBullet;

    public BulletSpawner()
    {
        poolBullet = new List<List<BaseBullet>>();

        // Twenty lists are created up front, so pool ids 0 to 19 each have a list.
        for (int i = 0; i < 20; i++)
        {
            List<BaseBullet> l = new List<BaseBullet>();
            poolBullet.Add(l);
        }
    }

    public BaseBullet GetBullet(int id)
    {
        BaseBullet temp = null;

        // An id of 20 or more always gets a fresh instance.
        if (id >= poolBullet.Count) {
            temp = InstantiateBullet(id);
        }
        else if(poolBullet[id].Count == 0) {
            temp = InstantiateBullet(id);
        }
        else {
            // Takes the last element so that removing it does not shift the rest of the list.
            temp = poolBullet[id][poolBullet[id].Count - 1];
            temp.gameObject.SetActive(true);
            poolBullet[id].Remove(temp);
        }

        temp.transform.parent = transform;
        return temp;
    }

    private BaseBullet InstantiateBullet(int id)
    {
        GameObject temp = Instantiate(Resources.Load(Constant.PrefabPath.Bullet(id))) as GameObject;
        return temp.GetComponent<BaseBullet>();
    }

    public void PushBullet(BaseBullet bullet)
    {
        bullet.gameObject.SetActive(false);
        Timing.RunCoroutine(Push(bullet), Segment.Update);
    }

    IEnumerator<float> Push(BaseBullet bullet) {
        // During this one-second wait, the returned bullet is not in any list, so GetBullet cannot
        // hand it out again.
        yield return Timing.WaitForSeconds(1f);
        poolBullet[bullet.id].Add(bullet);
    }
}
