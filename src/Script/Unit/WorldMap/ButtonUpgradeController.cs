/*
 * Button that opens the upgrade popup through the world-map UI manager, with sound.
 */
using UnityEngine;

namespace WorldMap
{
	public class ButtonUpgradeController : BaseButton
    {
        public override void OnClick()
        {
            base.OnClick();
            UIManager.Instance.ShowUpgrade();
        }
    }
}
