/*
 * Closes the quit popup with a click sound, but ignores clicks while the end board is
 * mid-transition.
 */
using Gameplay;

namespace Gameplay.UI.QuitPopup
{
    public class ButtonCancelController : BaseButton
    {
        public EndGameBoard end;

        public override void OnClick()
        {
            if (!end.playing)
            {
                base.OnClick();
                UIManagerSingleton<UIManager>.Instance.HideQuitPopup();

                UISoundManager.Instance.PlaySFXUIClick();
            }
        }
    }
}
