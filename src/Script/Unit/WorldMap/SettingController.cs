/*
 * Settings popup that closes when a mouse click is released outside its rectangle. Hide simply
 * clears the flag and deactivates the object.
 */
using UnityEngine;

namespace WorldMap
{
    public class SettingController : BasePopup
    {
        public virtual void Update()
        {
            this.UpdateHideIfClickedOutside();
        }

        void UpdateHideIfClickedOutside()
        {
            // The main camera maps the mouse position into the rectangle; the press handler is
            // empty, so only the release closes the popup.
            if (Input.GetMouseButtonDown(0) && this.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
            {
                OnClickOutsideDown();
            }

            if (Input.GetMouseButtonUp(0) && this.gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(this.gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
            {
                OnClickOutsideUp();
            }
        }

        void OnClickOutsideDown()
        {
            
        }

        void OnClickOutsideUp()
        {
            // Closing goes through the UI manager toggle, which also plays the click sound.
            UIManager.Instance.OnClickSettingButton();
        }

        public override void Hide()
        {
            isShow = false;
            // Deactivating the object also stops this Update, so outside clicks are ignored while
            // it is hidden.
            gameObject.SetActive(false);
        }
    }
}
