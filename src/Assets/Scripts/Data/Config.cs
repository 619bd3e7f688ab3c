/*
 * A serializable singleton holding the music and sound switches, both on by default, plus a
 * thank-you flag. AllConfigChange broadcasts the music switch as a play or stop event.
 */
using System;
using UnityEngine;

[Serializable]
public class Config : Singleton<Config>
{
	[SerializeField]
	private bool music = true;
	[SerializeField]
	private bool sound = true;

	public bool Music
	{
		get { return music; }
		set { music = value; }
	}

	public bool Sound
	{
		get { return sound; }
		set { sound = value; }
	}

	public bool NeedShowThank { get; set; }

	public void AllConfigChange()
	{
		if (music)
		{
			ApplicationEvent.BackgroundMusic.Play.Invoke();
		}
		else
		{
			ApplicationEvent.BackgroundMusic.Stop.Invoke();
		}
	}
}
