/*
 * Option menu restart button; opens the restart confirmation popup and plays a click.
 */
using Gameplay;

namespace Gameplay.UI.Option
{
	public class ButtonRestartController : BaseButton
	{
		public override void OnClick()
		{
			base.OnClick();

			UIManagerSingleton<UIManager>.Instance.ShowRestartPopup();
            UISoundManager.Instance.PlaySFXUIClick();
        }
	}
}
