/*
 * Shows the credit popup, with its opening sound, after the base click handling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu {
public class ButtonInfoController : BaseButton
{
    public override void OnClick()
    {
        base.OnClick();
        UIManager.Instance.ShowCreditPopup();
    }
}
}
