/*
 * Forwards a click to UIManager, which toggles the more-items popup, and plays the click sound.
 */
namespace Gameplay
{
    public class ButtonMoreItemController : BaseButton
    {
        public override void OnClick()
        {
            base.OnClick();
            UIManagerSingleton<UIManager>.Instance.OnClickButtonMoreItem();
            UISoundManager.Instance.PlaySFXUIClick();
        }
    }
}
