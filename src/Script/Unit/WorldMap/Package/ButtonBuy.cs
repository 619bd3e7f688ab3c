/*
 * Button that starts an in-app purchase of the product id assigned to it.
 */
using UnityEngine;

namespace WorldMap.Package
{
public class ButtonBuy : BaseButton 
{
	public string productId;

	public override void OnClick()
	{
		base.OnClick();
		IAPController.m_Instance.BuyProductID(productId);
	}
}
}
