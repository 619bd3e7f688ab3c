/*
 * Button that returns to the main menu, playing a click and stopping the background music.
 */
using UnityEngine;

namespace WorldMap.Setting
{
	public class ButtonHomeController : BaseButton 
	{
		public override void OnClick()
		{
			base.OnClick();
			WorldMapManager.Instance.LoadMainMenu();
            UISoundManager.Instance.PlaySFXUIClick();
		    ApplicationEvent.BackgroundMusic.Stop.Invoke();
		}
	}
}
