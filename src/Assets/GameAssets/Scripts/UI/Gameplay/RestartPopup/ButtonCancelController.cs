/*
 * Closes the restart popup unless the end board is mid-transition; unlike quit, closing leaves
 * Time.timeScale untouched.
 */
using Gameplay;

namespace Gameplay.UI.RestartPopup
{
    public class ButtonCancelController : BaseButton
    {
        public EndGameBoard end;

        public override void OnClick()
        {
            if (!end.playing)
            {
                base.OnClick();
                UIManagerSingleton<UIManager>.Instance.HideRestartPopup();
                UISoundManager.Instance.PlaySFXUIClick();
            }
        }
    }
}
