/*
 * Thank-you popup whose OK button asks the world-map UI manager to hide it.
 */
using UnityEngine;

namespace WorldMap
{
    public class ThankPopup : BasePopup
    {
        public int gem;

        public void OnOK()
        {
            UIManager.Instance.HideThank();
        }
    }
}
