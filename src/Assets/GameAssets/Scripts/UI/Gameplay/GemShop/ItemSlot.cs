/*
 * Gem shop slot that shows its info text when clicked, starts an in-app purchase by product id, or
 * plays a Unity video ad for free slots. Free slots enable their button only while an ad is
 * available, checked when the slot is enabled and whenever the video ad popup closes.
 */
namespace Gameplay.GemShop
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ItemSlot : BasePopup
    {
        public bool isFree;

        public string productID;

        public Text description;

        public string info;

        public Button button;

        private void Start()
        {
            if (this.isFree)
            {
                VideoAdsPopup.closePopup.AddListener(this.CheckVideoAds);
            }
        }

        private void OnDestroy()
        {
            // Runs for every slot, including non-free ones that never subscribed.
            VideoAdsPopup.closePopup.RemoveListener(this.CheckVideoAds);
        }

        public void OnClick()
        {
            this.description.text = this.info;
        }

        public void OnClickBuy()
        {
            IAPController.m_Instance.BuyProductID(this.productID);
        }

        public void OnClickWatch()
        {
            ManagerAdsInGame.controls.ShowUnityAds();
        }

        private void CheckVideoAds()
        {
            if (ManagerAdsInGame.controls.IsHaveUnityAds())
            {
                this.button.interactable = true;
            }
            else
            {
                this.button.interactable = false;
            }
        }

        private void OnEnable()
        {
            if (this.isFree)
                CheckVideoAds();
        }
    }
}
