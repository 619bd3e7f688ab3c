/*
 * Base for usable items, with empty Init, ActiveItem and Reset hooks for subclasses and the id
 * that selects its ItemSpawner pool.
 */
using UnityEngine;

namespace Unit.Item
{
     public class BaseItem : MonoBehaviour
     {
          public int id;
          public string myName;
          public string description;
          public int price;
          public Sprite selectedSprite;
          public Sprite normalSprite;

          public virtual void Init()
          {

          }
          public virtual void ActiveItem()
          {

          }
          public virtual void Reset()
          {

          }
     }
}
