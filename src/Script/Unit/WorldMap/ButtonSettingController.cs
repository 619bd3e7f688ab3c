/*
 * Button that toggles the settings popup through the world-map UI manager.
 */
using UnityEngine;

namespace WorldMap
{
    public class ButtonSettingController : BaseButton
    {
        public override void OnClick()
        {
			base.OnClick();
			UIManager.Instance.OnClickSettingButton();
        }
    }
}
