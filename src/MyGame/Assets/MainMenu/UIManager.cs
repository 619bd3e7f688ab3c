/*
 * Shows and hides the main menu's credit and quit popups with their sounds. The Escape key closes
 * whichever popup is open, or opens the quit popup if none is.
 */
using UnityEngine;

namespace MainMenu
{
    public class UIManager : UIManagerSingleton<UIManager>
    {
        public CreditController credit;
        public QuitPopupController quit;


        public void ShowCreditPopup()
        {
            ShowPopup(credit);
            SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIPopupOpen();
        }

        public void HideCreditPopup()
        {
            HidePopup(credit);
            SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIPopupClose();
        }

        public void ShowQuitPopup()
        {
            ShowPopup(quit);
            SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIPopupOpen();
        }
        public void HideQuitPopup()
        {
            HidePopup(quit);
            SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIPopupClose();
        }

        void Update()
        {
            UpdateBackKey();
        }

        void UpdateBackKey()
        {
            // Credit is checked first, so Escape closes it even if quit is also open. These direct
            // HidePopup and ShowPopup calls play no popup sound, unlike the public methods above.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (credit.IsShow)
                {
                    HidePopup(credit);
                }

                else if (quit.IsShow)
                {
                    HidePopup(quit);
                }

                else
                {
                    ShowPopup(quit);
                }

            }
        }
    }
        
}
