/*
 * Back button that hides the package popup through the world-map UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap.Package
{
public class ButtonBackController : BaseButton
{
	public override void OnClick()
	{
		base.OnClick();
		UIManager.Instance.HidePackage();
	}
}
}
