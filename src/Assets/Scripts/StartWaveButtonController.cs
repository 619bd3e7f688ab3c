/*
 * Starts the next wave early, then grants the current earlyGoldBonus as gold. It shows the bonus
 * as "+N", updates the crystal display, and plays the animation and click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
	public class StartWaveButtonController : BaseButton
	{
		public Text goldBonusText;
		public Animator myAnim;
		public override void OnClick()
		{
			base.OnClick();
			// StartWave stops the bonus countdown, so the bonus read below is the value at the
			// moment of the press.
			SingletonMonoBehaviour<GameplayManager>.Instance.StartWave();
			goldBonusText.text = "+" + SingletonMonoBehaviour<GameplayManager>.Instance.earlyGoldBonus;
			Singleton<GameData>.Instance.Gold += SingletonMonoBehaviour<GameplayManager>.Instance.earlyGoldBonus;
			UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);
			myAnim.Play("up");
			SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIClick();
		}
	}
}
