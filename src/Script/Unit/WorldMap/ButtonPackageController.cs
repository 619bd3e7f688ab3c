/*
 * Button that opens the package popup through the world-map UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap
{
	public class ButtonPackageController : BaseButton
	{
		public override void OnClick()
		{
			base.OnClick();
			UIManager.Instance.ShowPackage();
		}
	}
}
