/*
 * Back button that hides the shop popup through the world-map UI manager, with the close sound.
 */
using UnityEngine;
using DG.Tweening;

namespace WorldMap.Shop
{
    public class ButtonBackController : BaseButton
    {
        public override void OnClick()
        {
            base.OnClick();
            UIManager.Instance.HideShop();
        }
    }
}
