/*
 * Sets up one world-map mission button from its saved state. On click, it loads that mission's
 * gameplay or shows the coming-soon popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap
{
	public class ButtonMissionController : BaseButton
	{
		public Image star;
		public Image victory;
		public GameObject boss;

		public int missionId;

		public Sprite[] spriteStar = new Sprite[4];

		public void Init(MissionState state)
		{
			// States ordered below UNLOCKED count as locked, so the button stops taking clicks and
			// its star is hidden.
			if(state < MissionState.UNLOCKED)
			{
				GetComponent<Button>().interactable = false;
				star.enabled = false;
			}
			else if(state == MissionState.UNLOCKED)
			{
				star.sprite = spriteStar[0];
				if(boss != null)
					boss.SetActive(false);
			}
			else
			{
				// Completed states index the star sprites directly, so their numeric values must
				// fall inside the four-entry array.
				star.sprite = spriteStar[(int)state];
				if(boss == null)
					victory.enabled = true;
			}
		}

		public override void OnClick()
		{
			base.OnClick();
			UISoundManager.Instance.PlaySFXUIConfirm();
			// Only missions 0 to 13 load gameplay; any higher id opens the coming-soon popup
			// instead.
			if(missionId < 14)
			{
			    WorldMapManager.Instance.LoadGameplay(missionId);
			}
			else
			{
				ApplicationEvent.Popup.ShowComingSoon.Invoke();
				UISoundManager.Instance.PlaySFXUIPopupOpen();
			}
		}
	}
}
