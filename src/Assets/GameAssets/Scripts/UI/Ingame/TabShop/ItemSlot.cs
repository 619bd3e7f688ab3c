/*
 * Item shop slot that shows its item's name, sprite, owned count and price when enabled, and buys
 * one unit with gems. ShowItemInfo and Buy write to the manager's shared description text.
 */
using Unit.Item;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.ItemShop
{ 
	public class ItemSlot : MonoBehaviour
	{
		public ItemShopPopupController myManager;

		public BaseItem myItem;

		public Text itemName;

		public Image itemImage;

		public Text currentQuantity;

		public Text priceText; 

		private void OnEnable()
		{
			if(myItem)
			{
				itemName.text = myItem.myName;
				itemImage.sprite = myItem.normalSprite;
				currentQuantity.text = "you own: " + Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id];
				priceText.text = myItem.price.ToString();
			}
		}

		public void Buy()
		{
			if (!myItem)
			{
				myManager.itemDescription.text = string.Empty;
				return;
			}

			// A purchase needs enough gems: 100 gems at price 30 leaves 70 and adds one unit,
			// while 20 gems does nothing. Every slot's count is then refreshed through the
			// manager.
			if(Singleton<UserData>.Instance.Gem >= myItem.price)
			{
				Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id]++;
				Singleton<UserData>.Instance.Gem -= myItem.price;

				SingletonMonoBehaviour<UserDataManager>.Instance.WriteItemData();
				myManager.Reload();
			}
		}

		public void Reset()
		{
			currentQuantity.text = "you own: " + Singleton<UserData>.Instance.UserItemData.quantityOfItem[myItem.id];
		}

		public void ShowItemInfo()
		{ 
			myManager.itemDescription.text = myItem.description;
		}
	}
}
