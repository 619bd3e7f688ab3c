/*
 * Closes the credit popup through UIManager, which plays the close sound.
 */
using UnityEngine;

namespace MainMenu.Credit {
public class ButtonBackController : BaseButton
{

    public override void OnClick()
    {
        base.OnClick();
        UIManager.Instance.HideCreditPopup();
    }
}
}
