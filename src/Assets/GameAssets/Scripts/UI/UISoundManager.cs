/*
 * Plays one of seven assigned UI sounds on request, each through Play, which checks the shared
 * Config's Sound switch first. Turning sound off stops only new plays, not a sound that is already
 * playing.
 */
using UnityEngine;

public class UISoundManager : SingletonMonoBehaviour<UISoundManager>
{
	public AudioSource click;
	public AudioSource popupOpen;
	public AudioSource popupClose;
	public AudioSource confirm;
	public AudioSource itemSelect;
	public AudioSource victory;
	public AudioSource defeat;

	void Play(AudioSource sound)
	{
		if (Singleton<Config>.Instance.Sound)
		{
			sound.Play();
		}
	}

	public void PlaySFXUIClick()
	{
		Play(click);
	}

	public void PlaySFXUIPopupOpen()
	{
		Play(popupOpen);
	}

	public void PlaySFXUIPopupClose()
	{
		Play(popupClose);
	}

	public void PlaySFXUIConfirm()
	{
		Play(confirm);
	}

	public void PlaySFXUIItemSelect()
	{
		Play(itemSelect);
	}

	public void PlaySFXUIVictory()
	{
		Play(victory);
	}

	public void PlaySFXUIDefeat()
	{
		Play(defeat);
	}
}
