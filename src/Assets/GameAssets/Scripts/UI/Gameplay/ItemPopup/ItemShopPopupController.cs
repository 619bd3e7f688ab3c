/*
 * Item shop tab that clears its description whenever enabled and, on Reload, refreshes every
 * slot's owned count.
 */
namespace Gameplay.ItemShop
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemShopPopupController : BasePopup
    {
        public Text itemDescription;

        public ItemSlot[] items;

        private void OnEnable()
        {
            this.itemDescription.text = string.Empty;
        }

        public void Reload()
        {
            foreach (ItemSlot item in this.items)
            {
                item.Reset();
            }
        }
    }
}
