/*
 * Gem button that opens the shop on its gem tab and rewrites the gem count text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap
{
	public class ButtonGemController : BaseButton
	{
		public Text gem;

		public override void OnClick ()
		{
			base.OnClick ();
			UIManager.Instance.ShowShop();
			UIManager.Instance.shop.OpenGemShop();
		}

		void Update()
		{
			gem.text = UserData.Instance.gem.ToString();
		}
	}
}
