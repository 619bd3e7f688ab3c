/*
 * Back button that hides the upgrade popup through the world-map UI manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WorldMap.Upgrade
{
public class ButtonBackController : BaseButton
{
	public override void OnClick()
	{
		base.OnClick();
		UIManager.Instance.HideUpgrade();
	}
}
}
