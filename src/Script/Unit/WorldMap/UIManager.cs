/*
 * Controls the world-map popups. Each Show and Hide pair opens or closes one popup and plays the
 * matching UI sound. The back key closes the first open popup in a fixed order, or returns to the
 * main menu when none is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap
{
	public class UIManager : UIManagerSingleton<UIManager>
	{
		public SettingController setting;
		public EncyclopediaController encyclopedia;
		public  Gameplay.ShopPopupController shop;
		public UpgradeController upgrade;
		public PackageController package;
        public ThankPopup thank;
        public VideoAdsPopup video;
        public ComingSoonPopup comingsoon;

		/// <summary>
		/// Toggles rather than shows, so both the settings button and an outside click close an
		/// open settings popup.
		/// </summary>
		public void OnClickSettingButton()
		{
			TogglePopup(setting);
			UISoundManager.Instance.PlaySFXUIClick();
		}

		#region Encyclopedia
		public void ShowEncyclopedia()
		{
			ShowPopup(encyclopedia);
			UISoundManager.Instance.PlaySFXUIPopupOpen();
		}

		public void HideEncycopedia()
		{
			HidePopup(encyclopedia);
			UISoundManager.Instance.PlaySFXUIPopupClose();
		}
		#endregion

		#region Shop
		public void ShowShop() 
		{
			// The shop opens through its own Show(false) rather than the shared ShowPopup.
			shop.Show(false);
			UISoundManager.Instance.PlaySFXUIPopupOpen();
}

		public void HideShop() 
		{
			shop.Hide();
			UISoundManager.Instance.PlaySFXUIPopupClose();
		}
		#endregion

		#region Upgrade
		public void ShowUpgrade()
		{
			ShowPopup(upgrade);
			UISoundManager.Instance.PlaySFXUIPopupOpen();
		}

		public void HideUpgrade()
		{
			HidePopup(upgrade);
			UISoundManager.Instance.PlaySFXUIPopupClose();
		}
		#endregion

		#region Package
		public void ShowPackage()
		{
			ShowPopup(package);
			UISoundManager.Instance.PlaySFXUIPopupOpen();
		}

		public void HidePackage()
		{
			HidePopup(package);
			UISoundManager.Instance.PlaySFXUIPopupClose();
		}
		#endregion

        #region Thank
        public void ShowThank()
        {
            ShowPopup(thank);
            UISoundManager.Instance.PlaySFXUIPopupOpen();
        }

        public void HideThank()
        {
            // Dismissing the thank popup grants 1000 gems and clears the flag, so the world map no
            // longer shows it on start.
            UserData.Instance.Gem += 1000;
            Config.Instance.NeedShowThank = false;
            UISoundManager.Instance.PlaySFXUIConfirm();
            HidePopup(thank);
        }
        #endregion

		void Update()
		{
			UpdateBackKey();
		}

		void UpdateBackKey()
		{
			// The order is settings, encyclopedia, shop, upgrade, package, thank, video, then
			// coming soon, and only one popup closes per key release.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(setting.IsShow)
                {
					OnClickSettingButton();
				}
				else if(encyclopedia.IsShow)
                {
					HideEncycopedia();
				}
				else if(shop.IsShow)
                {
                    // A video popup open over the shop closes first and leaves the shop open.
                    if (video.IsShow)
                    {
                        video.OnClickOK();
                    }
                    else
                    {
					    HideShop();
                    }
				}
				else if(upgrade.IsShow)
                {
					HideUpgrade();
				}
				else if(package.IsShow)
                {
					HidePackage();
				}
				else if(thank.IsShow)
                {
					HideThank();
				}
                else if(video.IsShow)
                {
                    video.OnClickOK();
                }
                else if (comingsoon.IsShow)
                {
                    comingsoon.OnClickOK();
                }
				else
				{
					// With no popup open, Escape leaves for the main menu.
					WorldMapManager.Instance.LoadMainMenu();
				}
			}
		}
	}
}
