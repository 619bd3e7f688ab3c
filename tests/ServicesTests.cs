/*
 * Checks the game-services, billing and ads calls. The GameServices events turn user-data counters
 * into achievement and score reports, captured from the console output. Buy calls ProcessPurchase
 * directly on the IAP controller, so the test can see what each product id grants.
 */
using Gameplay;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : HostFixture
{
	static UserData User { get { return UserData.Instance; } }

	[Fact]
	public void GameServicesReportAchievementsAndTheKillScore()
	{
		LoadWorldMap();
		User.SetMissionState(0, MissionState.ThreeStar);
		User.EnemyKilled = 12;
		User.MeteorUsed = 1;
		// Only what the counters have earned is reported: three stars on mission 0, 12 kills and
		// one meteor; the blizzard counter was not raised, and no blizzard report appears.
		string output = Capture(() =>
		{
			ApplicationEvent.GameServices.GetThreeStar.Invoke();
			ApplicationEvent.GameServices.GetStar.Invoke();
			ApplicationEvent.GameServices.CountEnemy.Invoke();
			ApplicationEvent.GameServices.UseMeteor.Invoke();
			ApplicationEvent.GameServices.UseBlizzard.Invoke();
			ApplicationEvent.GameServices.UpgradeBomb.Invoke();
		});
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_THREE_STAR_1_ID 100", output);
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_STAR_1_ID 100", output);
		Assert.Contains("Social.ReportScore LEADERBOARD_ENEMIES_KILLED_ID 12", output);
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_ENEMY_1_ID 100", output);
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_METEOR_1_ID 100", output);
		Assert.DoesNotContain("BLIZZARD", output);
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_UPGRADE_BOMB_ID 100", output);
		User.EnemyKilled = 5000;
		// Raising the kill count to 5000 reaches the fourth enemy achievement.
		Assert.Contains("Social.ReportProgress ACHIEVEMENT_ENEMY_4_ID 100", Capture(() => ApplicationEvent.GameServices.CountEnemy.Invoke()));
	}

	[Fact]
	public void BillingRefusesAndProcessPurchaseGrantsEachProductKind()
	{
		LoadWorldMap();
		// Through the shop UI the store fails the purchase, which is why Buy below calls
		// ProcessPurchase directly.
		Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + IAPController.kProductIDConsumableGem2500 + "'", Do("click Gem", "click BuyGem2500"));
		int gem = User.Gem;
		Buy(IAPController.kProductIDConsumableGem2500);
		Assert.Equal(gem + 2500, User.Gem);
		// The 2500-gem product also turns off ads.
		Assert.True(User.IsNoAds);
		Buy(IAPController.kProductIDNonConsumableTower3);
		Assert.True(User.pTowerData[4]);
		int meteors = User.UserItemData.quantityOfItem[0];
		Buy(IAPController.kProductIDConsumablePackageTower4);
		Assert.True(User.pTowerData[2]);
		// The package adds 10 of item 0 along with the tower.
		Assert.Equal(meteors + 10, User.UserItemData.quantityOfItem[0]);
		Assert.False(User.IsX2Gem);
		Buy(IAPController.kProductIDConsumablePackageTower16);
		Assert.True(User.pTowerData[6]);
		Assert.True(User.IsX2Gem);
		Assert.Contains("\"isX2Gem\":true", PlayerPrefs.GetString("user_data"));
		Do("click Back", "click Mission0", "wait 3");
		// Entering a mission brings item 0 to 110 above the count read before the packages were
		// bought.
		Assert.Equal(meteors + 110, User.UserItemData.quantityOfItem[0]);
		Assert.Contains("Unrecognized product", Capture(() => Buy("unknown")));
	}

	static void Buy(string id)
	{
		// Wraps the id in a Product with a consumable definition, in the form the store passes to
		// ProcessPurchase.
		IAPController.m_Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable))));
	}

	[Fact]
	public void AdsAreAskedForAndNoVideoIsAvailable()
	{
		LoadWorldMap();
		Assert.Contains("Watch(off)", Do("click Gem", "show"));
		Assert.Contains("Watch is not interactable", Do("click Watch"));
		Do("click Back", "click Mission0", "wait 3");
		GameData.Instance.CurrentHealth = 1;
		// With 1 health left, one enemy reaching the base ends the mission and asks for an
		// interstitial, but none is available.
		string output = Capture(() => GameplayManager.Instance.OnEnemyCompletedMission());
		Assert.Contains("Ads: interstitial asked for, none available", output);
	}

	[Fact]
	public void LoginToGooglePlayIsRefusedAndAsksForAchievements()
	{
		string output = Capture(() => Load("Test"));
		Assert.Contains("Social.ShowAchievementsUI", output);
		Assert.False(Social.localUser.authenticated);
	}
}
