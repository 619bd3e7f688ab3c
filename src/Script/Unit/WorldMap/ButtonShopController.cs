/*
 * Button that opens the shop popup through the world-map UI manager, with the open sound.
 */
using UnityEngine;

namespace WorldMap
{
    public class ButtonShopController : BaseButton
    {
        public override void OnClick()
        {
            base.OnClick();
            UIManager.Instance.ShowShop();
        }
    }
}
