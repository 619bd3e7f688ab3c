/*
 * Opens the shop on its item tab with Show(true), which also freezes game time while open.
 */
namespace Gameplay
{
    using UnityEngine;

    public class ButtonShop : BaseButton
    {
        public ShopPopupController shopPopup;

        public override void OnClick()
        {
            base.OnClick();

            shopPopup.currentShop = ShopPopupController.SHOP.ITEM;
            shopPopup.Show(true);
        }
    }
}
