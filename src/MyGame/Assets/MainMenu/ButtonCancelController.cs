/*
 * Closes the quit popup through UIManager, which plays the close sound.
 */
using UnityEngine;

namespace MainMenu {
public class ButtonCancelController : BaseButton
{

    public override void OnClick()
    {
        base.OnClick();
        UIManager.Instance.HideQuitPopup();
    }
}
}
