/*
 * Drives the scene named Test and then the Gameplay map. It checks the test config's preset save
 * and the key commands that change, write, clear and reset the user data. It also checks a print
 * that only a tap in one place causes, the timed logo and line animations, and how the director
 * returns to its start.
 */
using Gameplay.Map;
using UnityEngine;
using Xunit;

public class DevTests : HostFixture
{
	static UserData User { get { return UserData.Instance; } }

	[Fact]
	public void TestConfigSetsMissionsAndGemsAndKeysReadWriteAndDelete()
	{
		Load("Test");
		Assert.Equal(MissionState.ThreeStar, User.UserDataMission.Data[2]);
		Assert.Equal(MissionState.Zero, User.UserDataMission.Data[3]);
		Assert.Equal(MissionState.Lock, User.UserDataMission.Data[4]);
		Assert.Equal(1000, User.Gem);
		Do("key Space", "key W");
		// Space and W together take the gem count from 1000 to 1100, and the JSON stored under
		// user_data already holds the new figure.
		Assert.Equal(1100, User.Gem);
		Assert.Contains("\"gem\":1100", PlayerPrefs.GetString("user_data"));
		Do("key X");
		Assert.Equal("", PlayerPrefs.GetString("user_data"));
		Do("key R");
		// After R the gem count equals the figure that MainMenuTests expects on a first run with
		// an empty save.
		Assert.Equal(36363636, User.Gem);
	}

	[Fact]
	public void SpaceSendsTheCustomMessageToItsListener()
	{
		Load("Test");
		Assert.Contains("Got the message! 5, 13.355", Do("key Space"));
	}

	[Fact]
	public void TestTouchPrintsWhenTapped()
	{
		Load("Test");
		Assert.DoesNotContain("9999999999999999999", Do("tap -3 -2"));
		Assert.Contains("9999999999999999999", Do("tap 3 2"));
	}

	[Fact]
	public void LogoLightsLineRenderCyclesDirectorsRestart()
	{
		Load("Test");
		Animator logo = Find<Animator>("Logo");
		Assert.NotEqual("light", logo.CurrentState);
		Do("wait 2.1");
		Assert.Equal("light", logo.CurrentState);
		LineRenderer line = Find<LineRenderer>("LineRender");
		string first = line.material.name;
		Do("wait 0.1");
		Assert.NotEqual(first, line.material.name);

		Load("Gameplay");
		Do("wait 0.1");
		MapController.Instance.TurnDirector(false);
		MapController.Instance.TurnDirector(true);
		Director director = Object.FindObjectOfType<Director>();
		Vector3 start = director.transform.position;
		Do("wait 0.5");
		Assert.NotEqual(start, director.transform.position);
		MapController.Instance.TurnDirector(false);
		MapController.Instance.TurnDirector(true);
		// The director had moved away from start; turning it off and on again puts it straight
		// back there.
		Assert.Equal(start, director.transform.position);
	}
}
