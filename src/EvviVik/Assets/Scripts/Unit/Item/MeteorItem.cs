/*
 * Item that drops a burst of meteors around its own position. ActiveItem starts a coroutine tagged
 * "meteor" that fetches a Meteor from the BulletSpawner pool numOfMeteor times, 0.1 seconds apart,
 * each aimed within 1 unit on x and y of the item with the set damage and radius. It then hides
 * the sprite and pushes the item back to the pool. Reset stops the coroutine and pushes the item
 * as well.
 */
using UnityEngine;
using System.Collections.Generic;
using Unit.Item;
using Unit.Bullet;
using MovementEffects;

public class MeteorItem : BaseItem
{
     public BaseBullet myMeteor;
     public SpriteRenderer myRenderer;
     public int numOfMeteor;
     public float damage;
     public float radius;
     public override void Init()
     {
          myRenderer.enabled = true;
     }
     public override void ActiveItem()
     {
          Timing.RunCoroutine(MeteorFall(), "meteor");
     }
     IEnumerator<float> MeteorFall()
     {
          for (int i = 0; i < numOfMeteor; i++)
          {
               // Casts to Meteor, so the myMeteor id must name a Meteor bullet pool.
               Meteor temp = (Meteor)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet(myMeteor.id);
               temp.des = transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
               temp.damage = damage;
               temp.range = radius;
               temp.Init();
               // With numOfMeteor 5 the drops span about 0.5 seconds.
               yield return Timing.WaitForSeconds(0.1f);
          }
          myRenderer.enabled = false;
          SingletonMonoBehaviour<ItemSpawner>.Instance.PushItem(this);
     }
     public override void Reset()
     {
          Timing.KillCoroutines("meteor");
          SingletonMonoBehaviour<ItemSpawner>.Instance.PushItem(this);
     }
}
