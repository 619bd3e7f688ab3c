/*
 * Plays the first mission through click, tap, wait, key and show commands and checks the text that
 * show prints. LoadMission, Win and Lose set up the common states: a fresh mission, a defended one
 * and one about to be lost. Many buttons need two clicks, the first showing an ActionTitle and the
 * second acting, so the command lists repeat them. Each test starts from the empty save folder
 * that HostFixture gives it.
 */
using System.IO;
using Gameplay;
using Gameplay.Spawners;
using Unit.Tower;
using UnityEngine;
using Xunit;

public class GameplayTests : HostFixture
{
	static GameData Game { get { return GameData.Instance; } }

	// The mission as the player starts it (the map's first frame done).
	static void LoadMission()
	{
		Load("Gameplay");
		Do("wait 0.1");
	}

	// Four archer towers beside the first lines, then the waves: mission 1 is defended.
	static string Win()
	{
		for (int p = 1; p <= 4; p++)
			Do("click TowerPoint" + p, "click Build1", "click Build1");
		return Do("wait 1.5", "click StartWave", "wait 80", "show");
	}

	[Fact]
	public void TheMissionLoadsWithItsMapDataPoolsAndUpgrades()
	{
		// A save whose archer upgrade was bought in an earlier run.
		LoadWorldMap();
		// The upgrade is set before a Restart so that it comes back from the save folder, as it
		// would from an earlier run.
		UserData.Instance.SetLevelOfUpgrade(0, 1);
		Restart();
		LoadWorldMap();
		Do("click Mission0", "wait 3");
		string shown = Do("show");
		foreach (string s in new[] { "scene: Gameplay", "Mission: Mission 1", "Wave: Wave 1/3", "Health: 20", "Gold: 300", " TowerPoint7 MainTowerPoint" })
			Assert.Contains(s, shown);
		Assert.Equal(new Vector3(-9.5f, 2.5f, 0), Game.GetLinePoint(0)[0]);
		Assert.Equal(150, Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(0, 5, 1)).cost);
		Assert.True(Find<TowerSpawner>("TowerSpawner").transform.childCount >= 20);
		// The first archer built carries the upgrade; after Home the next mission's archer carries it once.
		string[] buildArcher = { "click TowerPoint1", "click Build1", "click Build1", "wait 1.5", "click TowerPoint1", "show" };
		// 13.2 is the archer's base damage of 12 raised by 10%. Seeing 13.2 again after Home, and
		// not 14.52, shows the upgrade is not applied twice.
		Assert.Contains("Damage: 13.2", Do(buildArcher));
		Do("click Pause", "click Quit", "click QuitAccept", "wait 3");
		Assert.Equal("WorldMap", EngineHost.ActiveScene);
		Do("click Mission0", "wait 3");
		Assert.Contains("Damage: 13.2", Do(buildArcher));
	}

	[Fact]
	public void ATowerPointBuildsTheSelectedTowerForItsPrice()
	{
		LoadMission();
		Assert.Contains("Build1Cost: 70", Do("click TowerPoint1", "show"));
		Assert.Contains("ActionTitle: Build <color=green><b>Archer Tower</b></color>", Do("click Build1", "show"));
		// The first Build1 click only showed the title; the second spends 70 of the 300 gold.
		Assert.Contains("Gold: 230", Do("click Build1", "show"));
		Assert.DoesNotContain("tower Tower0_0_0(Clone) at -5.5,1.2", Do("show"));
		Assert.Contains("tower Tower0_0_0(Clone) at -5.5,1.2", Do("wait 1.5", "show"));
		Assert.Contains("ActionTitle: This tower is being locked.", Do("click TowerPoint2", "click Build4", "show"));
		Do("click Build3", "click Build3", "click TowerPoint3", "click Build2", "click Build2", "wait 1.5");
		// From 230, the Build3 and Build2 towers together cost 190, leaving 40, which is less than
		// the 70 an archer needs at TowerPoint4.
		Assert.Contains("Gold: 40", Do("show"));
		Assert.Contains("ActionTitle: Not enough gold!", Do("click TowerPoint4", "click Build1", "show"));
		// Tapping away at (0, -4) closes the open build menu together with its title.
		string closed = Do("tap 0 -4", "show");
		Assert.DoesNotContain("Build1", closed);
		Assert.DoesNotContain("ActionTitle", closed);
	}

	[Fact]
	public void ABuiltTowerUpgradesAndSells()
	{
		LoadMission();
		Do("click TowerPoint1", "click Build1", "click Build1", "wait 1.5");
		Assert.Contains("UpgradeCost: 100", Do("click TowerPoint1", "show"));
		Do("click Upgrade", "click Upgrade", "wait 1.5");
		Assert.Contains("tower Tower0_1_0(Clone) at -5.5,1.2", Do("show"));
		// 300 minus 70 for the archer and 100 for the upgrade leaves 130.
		Assert.Equal(130, Game.Gold);
		Game.Gold = 500;
		Do("click TowerPoint1", "click Upgrade", "click Upgrade", "wait 1.5", "click TowerPoint1");
		string branches = Do("show");
		Assert.Contains("Upgrade1Cost: 220", branches);
		Assert.Contains("Upgrade2Cost: 200", branches);
		Do("click Upgrade2", "click Upgrade2", "wait 1.5");
		// From 500, the second upgrade and the 200 branch leave 160, so that second upgrade cost
		// 140.
		Assert.Equal(160, Game.Gold);
		Assert.Contains("ActionTitle: Sell <color=green><b>Frost Archer Tower</b></color> for <color=yellow><b>360</b></color> gold", Do("click TowerPoint1", "click Sell", "show"));
		string sold = Do("click Sell", "show");
		// Selling adds the 360 shown in the title to 160, giving 520, and the tower is gone.
		Assert.Contains("Gold: 520", sold);
		Assert.DoesNotContain("tower Tower0", sold);
	}

	[Fact]
	public void TheMainTowerPointBuildsTheOwnedMainTowerAndSwitchesItsModes()
	{
		LoadMission();
		// Marks the first main tower as owned in the live user data; the second main tower, not
		// owned, offers no cost and sends its button to the shop.
		UserData.Instance.pTowerData[0] = true;
		string options = Do("click MainTowerPoint", "show");
		Assert.Contains("Build1Cost: 150", options);
		Assert.DoesNotContain("Build2Cost", options);
		Assert.Contains("popups: ShopPopup TowerShop", Do("click Build2", "show"));
		// The tower shop stops time until Back is clicked.
		Assert.Equal(0f, Time.timeScale);
		Do("click Back", "click MainTowerPoint", "click Build1", "click Build1", "wait 1.5");
		Assert.Contains("tower Tower0_5_1(Clone) at 6.5,-0.5", Do("show"));
		Assert.Equal(150, Game.Gold);
		// MainFunction5 on the built main tower switches its autoCast: the first click shows the
		// title and the second acts.
		Assert.Contains("ActionTitle: Deactive the phoenix", Do("click MainTowerPoint", "click MainFunction5", "show"));
		Do("click MainFunction5");
		Assert.False(Find<RaTower>("Tower0_5_1(Clone)").autoCast);
		Assert.Contains("ActionTitle: Active the phoenix", Do("click MainTowerPoint", "click MainFunction5", "show"));
	}

	[Fact]
	public void WavesSpawnWalkTheLinesGiveTheEarlyBonusAndCostHealth()
	{
		LoadMission();
		string shown = Do("click StartWave", "wait 3.2", "show");
		// 3.2 s into wave 1, three Enemy0 entries at full health stand at a negative x, and the
		// StartWave button stays hidden until later.
		Assert.Equal(3, shown.Split("enemy Enemy0(Clone) health 60/60 at -").Length - 1);
		Assert.DoesNotContain("StartWave", shown);
		Assert.Contains(" StartWave ", Do("wait 7", "show"));
		Do("wait 3");
		int bonus = Find<GameplayManager>("GameplayManager").earlyGoldBonus;
		Assert.InRange(bonus, 1, 14);
		Assert.Contains("Wave: Wave 2/3", Do("click StartWave", "show"));
		// Starting wave 2 early pays the GameplayManager bonus on top of the untouched 300 gold.
		Assert.Equal(300 + bonus, Game.Gold);
		Assert.Contains("Health: 20", Do("wait 5", "show"));
		Do("wait 7");
		// With no towers built, the enemies that reached the base by now have cost between 1 and
		// 10 of the 20 health.
		Assert.InRange(Game.CurrentHealth, 10, 19);
		Assert.Contains("Wave: Wave 3/3", Do("wait 16", "show"));
	}

	// Started early, a wave's auto-start no longer runs: the next wave waits for its own.
	[Fact]
	public void AWaveStartedEarlyDropsItsAutoStart()
	{
		LoadMission();
		// Wave 2 is started by hand at 9.5 s; at 26.5 s the display still reads wave 2.
		Do("click StartWave", "wait 9.5", "click StartWave", "wait 13");
		Assert.Contains("Wave: Wave 2/3", Do("wait 4", "show"));
	}

	[Fact]
	public void ADefendedMissionEndsInVictoryWithStarsSavedAndTheNextMissionUnlocked()
	{
		LoadMission();
		string shown = Win();
		Assert.Contains("popups: EndGameBoard", shown);
		Assert.Contains("Star3: *", shown);
		Assert.Contains("GemEarned: ", shown);
		Assert.Equal("victory", Find<EndGameBoard>("EndGameBoard").myAnim.CurrentState);
		// The mission file starts with the count 20, then the states joined by @: mission 0 now
		// reads 3, matching the ThreeStar checked below, and mission 1 reads 0.
		Assert.StartsWith("20\n3@0@-1@", File.ReadAllText(Path.Combine(Data, "mission.txt")).Replace("\r", ""));
		Assert.Equal(MissionState.ThreeStar, UserData.Instance.UserDataMission.Data[0]);
	}

	[Fact]
	public void HealthZeroShowsTheDefeatBoardAndStopsTheGame()
	{
		LoadMission();
		// With no towers built, 130 s lets the enemies take all 20 health.
		string shown = Do("click StartWave", "wait 130", "show");
		Assert.Contains("Health: 0", shown);
		Assert.Contains("popups: EndGameBoard", shown);
		Assert.DoesNotContain("Star1", shown);
		Assert.Contains("GemEarned: 0", shown);
		Assert.Equal("defeat", Find<EndGameBoard>("EndGameBoard").myAnim.CurrentState);
		Assert.Equal(0f, Time.timeScale);
		// Time stays at 0, so the output shown 5 s later matches the end of the earlier one.
		Assert.EndsWith(Do("wait 5", "show"), shown);
		// After the defeat, mission 0 still reads 0 in the file.
		Assert.StartsWith("20\n0@-1@", File.ReadAllText(Path.Combine(Data, "mission.txt")).Replace("\r", ""));
	}

	// One enemy through the base ends the mission in defeat.
	static void Lose()
	{
		Game.CurrentHealth = 1;
		Do("click StartWave", "wait 40");
	}

	[Fact]
	public void TheEndBoardReplaysGoesOnGoesHomeAndOffersShopRateAndVideo()
	{
		LoadMission();
		Win();
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.eldarix.kingdomwars.towerdefense", Do("click Rate"));
		Assert.Contains("Ads:", Do("click Video"));
		Assert.Contains("ShopPopup", Do("click EndShop", "show"));
		Do("click Back");
		string next = Do("click Next", "wait 2", "show");
		Assert.Contains("Mission: Mission 2", next);
		// Mission 2 starts with 340 gold and its main tower prefab costs 160, against 300 and 150
		// in mission 1, so map 1's data is in use.
		Assert.Contains("Gold: 340", next);
		Assert.DoesNotContain("EndGameBoard", next);
		Assert.Equal(1, Game.MapId);
		Assert.Equal(160, Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(0, 5, 1)).cost);

		Lose();
		string nextAfterDefeat = Do("click Next", "wait 2", "show");
		// Next after a defeat still moves on, here to Mission 3, and time runs again.
		Assert.Contains("Mission: Mission 3", nextAfterDefeat);
		Assert.DoesNotContain("EndGameBoard", nextAfterDefeat);
		Assert.Equal(1f, Time.timeScale);

		Lose();
		Game.MapId = 13;
		// With MapId at 13, Next opens the coming-soon popup over the end board instead of loading
		// a map.
		Assert.Contains("popups: EndGameBoard ComingSoonPopup", Do("click Next", "show"));
		Do("click OK");
		string replay = Do("click Replay", "wait 2", "show");
		Assert.Contains("Health: 20", replay);
		Assert.Contains(" StartWave ", replay);
		Assert.DoesNotContain("EndGameBoard", replay);
		Assert.Equal(1f, Time.timeScale);

		Lose();
		Do("click EndHome", "wait 2");
		Assert.Equal("WorldMap", EngineHost.ActiveScene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseStopsTimeAndItsRestartAndQuitPopupsWork()
	{
		LoadMission();
		Do("click TowerPoint1", "click Build1", "click Build1", "wait 1.5", "click StartWave", "wait 2");
		Assert.Contains("popups: OptionPopup", Do("click Pause", "show"));
		Assert.Equal(0f, Time.timeScale);
		// While paused, waiting two seconds leaves the show output unchanged.
		Assert.Equal(Do("show"), Do("wait 2", "show"));
		Assert.DoesNotContain("OptionPopup", Do("click Resume", "show"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("popups: OptionPopup RestartPopup", Do("click Pause", "click Restart", "show"));
		Assert.Contains("popups: OptionPopup", Do("click RestartCancel", "show"));
		string restarted = Do("click Restart", "click RestartAccept", "wait 2", "show");
		Assert.Contains("Gold: 300", restarted);
		Assert.DoesNotContain("enemy ", restarted);
		Assert.DoesNotContain("tower ", restarted);
		Assert.DoesNotContain("Popup", restarted);
		Assert.Equal(1f, Time.timeScale);
		// Escape during a mission opens the quit popup and pauses; a second Escape closes it and
		// resumes.
		Assert.Contains("popups: QuitPopup", Do("key Escape", "show"));
		Assert.Equal(0f, Time.timeScale);
		Do("key Escape");
		Assert.Equal(1f, Time.timeScale);
		Do("click Pause", "click Quit", "click QuitAccept", "wait 2");
		Assert.Equal("WorldMap", EngineHost.ActiveScene);
	}

	[Fact]
	public void TheShopButtonOpensTheItemShopAndTowersGoToBilling()
	{
		LoadMission();
		UserData.Instance.gem = 100;
		string shop = Do("click Shop", "show");
		Assert.Contains("popups: ShopPopup ItemShop", shop);
		Assert.Contains("Item0Quantity: you own: 5", shop);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Item0Quantity: you own: 6", Do("click BuyItem0", "show"));
		// Item 0 cost 50 of the 100 gems.
		Assert.Equal(50, UserData.Instance.Gem);
		// Towers are not sold for gems here: the request goes to billing, which refuses it, so the
		// tower stays unowned.
		Assert.Contains("refused", Do("click TowerTab", "click BuyTower1"));
		Assert.False(UserData.Instance.pTowerData[2]);
		Assert.DoesNotContain("ShopPopup", Do("click Back", "show"));
		Assert.Equal(1f, Time.timeScale);
		// The in-mission item bar counts the item just bought: 6.
		Assert.Contains("UseItem0Count: 6", Do("click MoreItem", "show"));
	}
}
