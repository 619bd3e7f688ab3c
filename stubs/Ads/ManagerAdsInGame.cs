// Stand-in for the ad plug-ins behind ManagerAdsInGame (AdMob, Unity Ads): prints what it is asked; no ad is ever available.
using UnityEngine;

public class ManagerAdsInGame
{
	public static ManagerAdsInGame controls = new ManagerAdsInGame();

	public bool IsHaveUnityAds()
	{
		return false;
	}

	public void ShowUnityAds()
	{
		Debug.Log("Ads: video ad asked for, none available");
	}

	public void ShowAdmobInterstitial()
	{
		Debug.Log("Ads: interstitial asked for, none available");
	}
}
