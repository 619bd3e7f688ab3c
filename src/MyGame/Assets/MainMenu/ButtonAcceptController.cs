/*
 * Quits the application after the base click handling and a confirm sound.
 */
using UnityEngine;

namespace MainMenu {
public class ButtonAcceptController : BaseButton
{

    public override void OnClick()
    {
        base.OnClick();
        SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIConfirm();
        Application.Quit();
    }
}
}
