/*
 * Option menu home button; opens the quit confirmation popup and plays a click.
 */
using Gameplay;

namespace Gameplay.UI.Option
{
	public class ButtonHomeController : BaseButton
	{
		public override void OnClick()
		{
			base.OnClick();

			UIManagerSingleton<UIManager>.Instance.ShowQuitPopup();
            UISoundManager.Instance.PlaySFXUIClick();
        }
	}
}
