/*
 * Tower shop slot that, each time it is enabled, shows its tower's name and first icon and swaps
 * the buy button for the unlocked marker when the tower is owned. Buying goes through
 * IAPController by product id, and Reload reruns the enable logic after a purchase.
 */
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.TowerShop 
{
	public class ItemSlot : MonoBehaviour 
	{
		public Text towerName;

		public Image towerImage;

		public Image damage, speed, slow, aoe;

		public Text price;

		public Button buyButton;

		public GameObject unlocked;

        public Text description;

		public BaseTower myTower;

        public string productID;

		private void OnEnable()
		{
			if(myTower)
			{
				towerName.text = myTower.myName;
				towerImage.sprite = myTower.icon[0];

                // Owned flag index is id × 2 + branch − 1; id 1, branch 2 reads entry 3.
                if (Singleton<UserData>.Instance.pTowerData[myTower.id*2+myTower.branch-1])
                {
                    buyButton.gameObject.SetActive(false);
                    unlocked.SetActive(true);
                } 
                else
                {
                    buyButton.gameObject.SetActive(true);
                    unlocked.SetActive(false);
                }
			}
		}

        public void ShowTowerInfo()
        {
            description.text = myTower.description;
        }

        public void OnClickBuy()
        {
            if (!myTower)
            {
                description.text = string.Empty;
                return;
            }

            IAPController.m_Instance.BuyProductID(productID);
        }

		public void Reload()
		{
            OnEnable();
		}
    }
}
