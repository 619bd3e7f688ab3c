/*
 * Checks the main menu scene. On a first run against an empty save folder it writes the mission
 * and item files and the prefs JSON with default user data. Start plays the scene-change animation
 * before the world map loads, and a second run reads the save back. The Info, Escape, social and
 * rate buttons open and close their popups or links.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : HostFixture
{
	[Fact]
	public void FirstRunWritesDefaultsAndStartLoadsWorldMap()
	{
		Load("MainMenu");
		Assert.True(File.Exists(Path.Combine(Data, "mission.txt")));
		Assert.True(File.Exists(Path.Combine(Data, "item.txt")));
		Assert.Contains("user_data", File.ReadAllText(Path.Combine(Data, "prefs.json")));
		Assert.Equal(36363636, UserData.Instance.Gem);
		Assert.True(UserData.Instance.pTowerData[0]);
		Assert.Equal(20, UserData.Instance.UserDataMission.Data.Count);
		Assert.Equal(MissionState.UNLOCKED, UserData.Instance.UserDataMission.Data[0]);
		Assert.Equal("open", ChangeSceneEffect.Instance.myAnim.CurrentState);
		Do("click Start", "wait 0.5");
		// Half a second after Start the close animation is still playing and the scene has not
		// changed; the world map is there by 2.5 s.
		Assert.Equal("MainMenu", EngineHost.ActiveScene);
		Assert.Equal("close", ChangeSceneEffect.Instance.myAnim.CurrentState);
		Assert.Contains("scene: WorldMap", Do("wait 2", "show"));

		// A second run reads the save back.
		UserData.Instance.Gem = 7;
		// Restart keeps the save folder, so the gem count of 7 set above comes back on the next
		// load.
		Restart();
		Load("MainMenu");
		Assert.Equal(7, UserData.Instance.Gem);
		Assert.Equal(MissionState.UNLOCKED, UserData.Instance.UserDataMission.Data[0]);
		Assert.Equal(MissionState.Lock, UserData.Instance.UserDataMission.Data[19]);
	}

	[Fact]
	public void InfoShowsCreditsBackOrEscapeHidesThem()
	{
		Load("MainMenu");
		Assert.Contains("popups: Credit", Do("click Info", "show"));
		Assert.DoesNotContain("Credit", Do("click Back", "show"));
		Do("click Info", "key Escape");
		Assert.DoesNotContain("Credit", Do("show"));
	}

	[Fact]
	public void EscapeAsksToQuitCancelHidesAcceptQuits()
	{
		Load("MainMenu");
		Assert.Contains("popups: Quit", Do("key Escape", "show"));
		Do("click Cancel");
		Assert.False(EngineHost.QuitRequested);
		Assert.DoesNotContain("Quit", Do("show"));
		// A second Escape closes the quit popup without quitting.
		Do("key Escape", "key Escape");
		Assert.DoesNotContain("Quit", Do("show"));
		Do("key Escape", "click Accept");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void FacebookAndRateOpenTheirLinks()
	{
		Load("MainMenu");
		string output = Do("click Facebook", "wait 1", "click Rate");
		Assert.Contains("OpenURL: fb://page/" + Constant.Link.FacebookId, output);
		Assert.Contains("OpenURL: http://facebook.com/" + Constant.Link.FacebookId, output);
		Assert.Contains("OpenURL: " + Constant.Link.Rate, output);
	}
}
