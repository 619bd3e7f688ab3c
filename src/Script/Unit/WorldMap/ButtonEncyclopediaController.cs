/*
 * Button that opens the encyclopedia popup through the world-map UI manager.
 */
using UnityEngine;

namespace WorldMap
{
	public class ButtonEncyclopediaController : BaseButton
	{
		public override void OnClick ()
		{
			base.OnClick ();
			UIManager.Instance.ShowEncyclopedia();
		}
	}
}
