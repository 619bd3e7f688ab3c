/*
 * Confirms a restart through the end board's Replay transition, which also plays a click sound.
 */
using Gameplay;

namespace Gameplay.UI.RestartPopup
{
    public class ButtonAcceptController : BaseButton
    {

        public EndGameBoard end;

        public override void OnClick()
        {
            base.OnClick();
            end.Replay();
            UISoundManager.Instance.PlaySFXUIConfirm();
        }
    }
}
