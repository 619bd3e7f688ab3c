/*
 * Opens the rating link with a click sound, ignoring clicks while ChangeSceneEffect is closing the
 * clouds for a scene change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu {
public class ButtonRateController : BaseButton
{
    public override void OnClick()
    {
        if (!SingletonMonoBehaviour<ChangeSceneEffect>.Instance.isCLosing)
        {
            base.OnClick();
            Application.OpenURL(Constant.Link.Rate);
            SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIClick();
        }
    }
}
}
