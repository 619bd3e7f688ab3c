/*
 * Back button that hides the encyclopedia popup through the UI manager, with sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WorldMap.Encyclopedia
{
public class ButtonBackController : BaseButton
{
	public override void OnClick()
	{
		base.OnClick();
		UIManager.Instance.HideEncycopedia();
	}
}
}
