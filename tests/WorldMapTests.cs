/*
 * Checks the world map scene. Mission buttons show their saved states and load their map, and
 * upgrades are bought with gems in the upgrade popup. The shops sell items for gems and pass
 * towers, gems, packages and no-ads to billing. The settings, encyclopedia, Play Games, thank and
 * Escape paths each open and close as expected. Saved changes are checked after Restart, which
 * keeps the save folder.
 */
using System.IO;
using Gameplay;
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldMapTests : HostFixture
{
	static UserData User { get { return UserData.Instance; } }

	[Fact]
	public void MissionButtonsShowTheirStateAndLoadTheMission()
	{
		Load("WorldMap");
		string shown = Do("show");
		// An unlocked mission with no stars shows star0, and a locked one shows off.
		Assert.Contains(" Mission0[star0]", shown);
		Assert.Contains(" Mission1(off) ", shown);
		User.SetMissionState(0, MissionState.ThreeStar);
		User.SetMissionState(1, MissionState.Zero);
		User.SetMissionState(14, MissionState.TwoStar);
		// The mission file is written here so that the Restart below reads these states back.
		SingletonMonoBehaviour<UserDataManager>.Instance.WriteMissionData();
		Restart();
		Load("WorldMap");
		shown = Do("show");
		Assert.Contains(" Mission0[star3]", shown);
		Assert.Contains(" Mission1[star0]", shown);
		Assert.Contains(" Mission2(off) ", shown);
		// The flag stands on Mission1, whose state is Zero after mission 0 was passed.
		Assert.Equal(Find<Button>("Mission1").transform.position, Find<WorldMap.Mission>("Mission").flag.transform.position);
		// Mission14 has two stars in the save, yet clicking it still opens only the coming-soon
		// popup.
		Assert.Contains("popups: ComingSoonPopup", Do("click Mission14", "show"));
		Assert.DoesNotContain("ComingSoonPopup", Do("click OK", "show"));
		Do("click Mission1", "wait 2.5");
		Assert.Equal("Gameplay", EngineHost.ActiveScene);
		// The button's number is the map id: Mission1 loads map 1.
		Assert.Equal(1, GameData.Instance.MapId);
	}

	[Fact]
	public void UpgradesCostGemsOnceTheirMissionIsPassed()
	{
		LoadWorldMap();
		User.SetMissionState(0, MissionState.OneStar);
		User.gem = 150;
		Assert.Contains("Cost0_0: 100", Do("click Upgrade", "show"));
		Assert.Contains("UpgradeName: Long Bows", Do("click Item0_1", "show"));
		// Buying Item0_1 first leaves upgrade 0 at level 0; Item0_0 then takes 100 of the 150
		// gems.
		Do("click Buy");
		Assert.Equal(0, User.GetLevelOfUpgrade(0));
		Assert.Contains("UpgradeDescription: Archer towers deal 10% more damage.", Do("click Item0_0", "show"));
		Do("click Buy");
		Assert.Equal(1, User.GetLevelOfUpgrade(0));
		Assert.Equal(50, User.Gem);
		User.SetMissionState(1, MissionState.OneStar);
		// With 50 gems left, Item1_0 is not bought even though mission 1 now has a star.
		Do("click Item1_0", "click Buy");
		Assert.Equal(0, User.GetLevelOfUpgrade(1));
		Assert.Contains("\"levelOfUpgrade\":[1,0,0,0]", PlayerPrefs.GetString("user_data"));
		Do("click Back", "click Mission0", "wait 3");
		// The archer's damage of 12 becomes 12 × 1.1 = 13.2 once the level-1 upgrade is applied on
		// entering a mission.
		Assert.Equal(12 * 1.1f, Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(0, 0, 0)).damage, 3);
	}

	[Fact]
	public void ShopSellsItemsForGemsAndSendsTheRestToBilling()
	{
		LoadWorldMap();
		User.gem = 60;
		int meteors = User.UserItemData.quantityOfItem[0] + 1;
		Assert.Contains("popups: ShopPopup ItemShop", Do("click Shop", "show"));
		Assert.Contains("Item0Quantity: you own: " + meteors, Do("click BuyItem0", "show"));
		// Item 0 costs 50, so 60 gems leave 10, and the second purchase below leaves the count
		// unchanged.
		Assert.Equal(10, User.Gem);
		// The item file starts with a line reading 5, and the next line starts with the new count
		// of item 0.
		Assert.StartsWith("5\n" + meteors + "@", File.ReadAllText(Path.Combine(Data, "item.txt")).Replace("\r", ""));
		Assert.Contains("Item0Quantity: you own: " + meteors, Do("click BuyItem0", "show"));
		Assert.Contains("Billing: purchase of " + IAPController.kProductIDNonConsumableTower2 + " refused", Do("click TowerTab", "click BuyTower1"));
		Assert.False(User.pTowerData[2]);
		Assert.Contains("refused", Do("click GemTab", "click BuyGem1000"));
		Assert.Equal(10, User.Gem);
		Assert.DoesNotContain("ShopPopup", Do("click Back", "show"));
		Assert.Contains("popups: ShopPopup GemShop", Do("click Gem", "show"));
	}

	[Fact]
	public void PackageAndNoAdsGoToBilling()
	{
		Load("WorldMap");
		Assert.Contains("package_3.99 refused", Do("click Package", "click BuyPackage4"));
		Assert.Contains("noads refused", Do("click Back", "click NoAds"));
		Assert.False(User.IsNoAds);
		// Once no-ads is owned, the NoAds button is gone on the next run.
		User.IsNoAds = true;
		Restart();
		LoadWorldMap();
		Assert.DoesNotContain("NoAds", Do("show"));
	}

	[Fact]
	public void EncyclopediaOpensAndCloses()
	{
		Load("WorldMap");
		Assert.Contains("popups: EncyclopediaPopup", Do("click Encyclopedia", "show"));
		Assert.DoesNotContain("EncyclopediaPopup", Do("click Back", "show"));
	}

	[Fact]
	public void SettingsToggleCloseOnTapOutsideAndGoHome()
	{
		Load("WorldMap");
		// A tap at (7, 2) leaves the popup open; a tap at (0, 0) closes it, and so does a second
		// Setting click.
		Assert.Contains("popups: SettingPopup", Do("click Setting", "tap 7 2", "show"));
		Assert.DoesNotContain("SettingPopup", Do("tap 0 0", "show"));
		Assert.DoesNotContain("SettingPopup", Do("click Setting", "click Setting", "show"));
		Do("click Setting", "click Home", "wait 2.5");
		Assert.Equal("MainMenu", EngineHost.ActiveScene);
	}

	[Fact]
	public void AchievementsAndLeaderboardOpenThePlayGamesUIs()
	{
		LoadWorldMap();
		Assert.Contains("Play Games: achievements UI", Do("click Achievement"));
		Assert.Contains("Play Games: leaderboard UI LEADERBOARD_ENEMIES_KILLED_ID", Do("click Leaderboard"));
	}

	[Fact]
	public void AnOlderSaveShowsThankAndItsOkGivesGems()
	{
		Load("WorldMap");
		Assert.DoesNotContain("ThankPopup", Do("show"));
		// Clearing PlayerPrefs leaves only the mission and item files, and that save shows the
		// thank popup; OK then leaves 1000 gems and clears NeedShowThank.
		PlayerPrefs.DeleteAll();
		Restart();
		Load("WorldMap");
		Assert.Contains("popups: ThankPopup", Do("show"));
		Do("click OK");
		Assert.Equal(1000, User.Gem);
		Assert.False(Config.Instance.NeedShowThank);
		Assert.DoesNotContain("ThankPopup", Do("show"));
	}

	[Fact]
	public void EscapeClosesThePopupElseGoesToTheMainMenu()
	{
		Load("WorldMap");
		Do("click Upgrade", "key Escape");
		Assert.DoesNotContain("UpgradePopup", Do("show"));
		// With no popup open, the next Escape leaves for the main menu.
		Do("key Escape", "wait 2.5");
		Assert.Equal("MainMenu", EngineHost.ActiveScene);
	}
}
