/*
 * Shop popup with item, tower and gem tabs. Show opens whichever tab currentShop names, and each
 * Open method restyles the three tab buttons and shows only its own panel. Show(true) also freezes
 * time for in-game use. Hide closes the panels, restores time when it froze it and the game is not
 * paused, and refreshes the item list and any active main-action tower option. A successful
 * purchase reloads the tower tab when it is current.
 */
namespace Gameplay
{
    using Gameplay.ItemShop;
    using Gameplay.TowerShop;
    using UnityEngine;
    using UnityEngine.UI;
    using GemShop;

    public class ShopPopupController : BasePopup
    {
        public enum SHOP
        {
            ITEM,
            TOWER,
            GEM
        }

        public ItemShopPopupController itemShop;

        public TowerShopController towerShop;

        public GemShopPopupController gemShop;

        public MoreItemPopupController itemList;

        public Text gemText;

        public Text description;

        public Button buyMoreGem;

        public Button towerBtn, itemBtn, gemBtn;

        public Text towerText, itemText, gemT;

        public Color normal, selected;

        public Sprite normalSprite, selectedSprite;

        /// <summary>
        /// Set by Show(bool); tells Hide whether this popup froze time.
        /// </summary>
        private bool isPlaying;

        public SHOP currentShop;

        /// <summary>
        /// Assigned in Start, so it is null until this popup has started once.
        /// </summary>
        public static ShopPopupController Instance;

        private void Start()
        {
            Instance = this;
            ApplicationEvent.IAPProcess.Success.AddListener(ReloadStatus);
        }

        private void OnDestroy()
        {
            ApplicationEvent.IAPProcess.Success.RemoveListener(ReloadStatus);
        }

        /// <summary>
        /// Only the tower tab is refreshed; other tabs ignore a purchase success event.
        /// </summary>
        private void ReloadStatus()
        {
            switch (currentShop)
            {
                case SHOP.TOWER:
                    towerShop.Reload();
                    break;
            }
        }

        public override void Hide()
        {
            base.Hide();
            this.itemShop.Hide();
            this.towerShop.Hide();

            // Opened with Show(true), time returns to 1 unless the player has paused, when it
            // stays at 0. Opened with Show(false), time is left alone.
            if (this.isPlaying)
            {
                if (!Singleton<GameData>.Instance.IsGamePaused)
                {
                    Time.timeScale = 1f;
                }
            }
            if (itemList)
                itemList.Reload();
            if (TowerOption.instance != null && TowerOption.instance.gameObject.activeSelf &&
                TowerOption.instance.isMainAction)
                TowerOption.instance.Reload();
        }

        public override void Show()
        {
            base.Show();

            switch (this.currentShop)
            {
                case SHOP.ITEM:
                    this.OpenItemShop();
                    break;
                case SHOP.TOWER:
                    this.OpenTowerShop();
                    break;
                case SHOP.GEM:
                    this.OpenGemShop();
                    break;
            }

        }
        

        public void Show(bool isPlaying)
        {
            Show();

            if (isPlaying)
            {
                Time.timeScale = 0f;
            }

            this.isPlaying = isPlaying;
        }

        public void OpenItemShop()
        {
            // The selected tab gets the selected colour, font size 96 and selected sprite, the
            // other two the normal colour, 66 and normal sprite. The other Open methods follow the
            // same pattern.
            currentShop = SHOP.ITEM;
            towerText.color = normal;
            towerText.fontSize = 66;
            gemT.color = normal;
            gemT.fontSize = 66;

            itemText.color = selected;
            itemText.fontSize = 96;
            towerBtn.image.sprite = normalSprite;
            gemBtn.image.sprite = normalSprite;
            itemBtn.image.sprite = selectedSprite;

            this.itemShop.Show();
            this.towerShop.Hide();
            this.gemShop.Hide();

            description.text = string.Empty;
        }

        public void OpenTowerShop()
        {
            currentShop = SHOP.TOWER;

            towerText.color = selected;
            gemT.color = normal;
            itemText.color = normal;
            towerText.fontSize = 96;
            gemT.fontSize = 66;

            itemText.fontSize = 66;
            towerBtn.image.sprite = selectedSprite;
            gemBtn.image.sprite = normalSprite;
            itemBtn.image.sprite = normalSprite;

            this.itemShop.Hide();
            this.towerShop.Show();
            this.gemShop.Hide();

            description.text = string.Empty;
        }

        public void OpenGemShop()
        {
            currentShop = SHOP.GEM;

            towerText.color = normal;
            gemT.color = selected;
            itemText.color = normal;
            towerText.fontSize = 66;
            gemT.fontSize = 96;
            itemText.fontSize = 66;

            towerBtn.image.sprite = normalSprite;
            gemBtn.image.sprite = selectedSprite;
            itemBtn.image.sprite = normalSprite;

            this.itemShop.Hide();
            this.towerShop.Hide();
            this.gemShop.Show();

            description.text = string.Empty;
        }

        private void Update()
        {
            // Gem label is rebuilt every frame from UserData, so purchases and spending show
            // without an explicit refresh.
            this.gemText.text = string.Empty + Singleton<UserData>.Instance.Gem;
        }
    }
}
