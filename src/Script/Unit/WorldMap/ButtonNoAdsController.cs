/*
 * Button that starts the no-ads purchase. It hides itself once no-ads is owned, whether it is
 * already owned at start or the purchase succeeds later.
 */
using UnityEngine;

public class ButtonNoAdsController : BaseButton 
{
	// Use this for initialization
	void Start () 
	{
		ApplicationEvent.IAPProcess.NoAdsSuccess.AddListener (OnNoAdsSuccess);

		if (UserData.Instance.IsNoAds)
			gameObject.SetActive (false);
	}

	void OnNoAdsSuccess()
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Unsubscribes so the success event no longer calls back into a destroyed button.
	/// </summary>
	void OnDestroy()
	{
		ApplicationEvent.IAPProcess.NoAdsSuccess.RemoveListener (OnNoAdsSuccess);
	}

    public override void OnClick()
    {
		base.OnClick ();
		IAPController.m_Instance.BuyProductID ("com.eldarix.kingdomwars.towerdefense.noads");
    }
}
