/*
 * Confirms quitting through the end board's Home transition; Home also plays its own click sound.
 */
using Gameplay;

namespace Gameplay.UI.QuitPopup
{
    public class ButtonAcceptController : BaseButton
    {
        public EndGameBoard end;

        public override void OnClick()
        {
            base.OnClick();
            end.Home();
            UISoundManager.Instance.PlaySFXUIConfirm();
        }
    }
}
