/*
 * Builds the Test scene under one canvas. It adds the user data manager and messaging objects, and
 * a TestConfig set to 20 missions, 3 passed and a 1000-gem cheat. It also adds a message sender
 * and listener, a touch target with a 2 by 2 box collider at (3, 2), a coroutine test, sign-in, a
 * Logo with an Animator shown after a 2-second delay, and a LineRender that has three materials to
 * step through.
 */
using UnityEngine;

// The Test scene: the dev utilities (user data cheats, messaging, touch, sign-in) and two effects.
public static class TestScene
{
	public static void Build()
	{
		Transform ui = Host.Canvas();
		Host.Add<UserDataManager>(Host.Go("UserDataManager"));
		Host.Add<MessagingSystem>(Host.Go("MessagingSystem"));
		TestConfig config = Host.Add<TestConfig>(Host.Go("TestConfig"));
		config.numberOfMission = 20;
		config.missionPass = 3;
		config.isCheatGem = true;
		config.gem = 1000;
		Host.Add<TestMessageSender>(Host.Go("TestMessageSender"));
		Host.Add<TestMessageListener>(Host.Go("TestMessageListener"));
		GameObject touch = Host.Go("TestTouch");
		touch.transform.position = new Vector3(3, 2, 0);
		Host.Add<BoxCollider2D>(touch).size = new Vector2(2, 2);
		Host.Add<TestTouch>(touch);
		Host.Add<TestCoroutine>(Host.Ui("TestCoroutine", ui, -3, 2, 2, 2));
		Host.Add<LoginToGooglePlay>(Host.Go("LoginToGooglePlay"));

		Logo logo = Host.Add<Logo>(Host.Ui("Logo", ui, 0, 4, 6, 1));
		logo.delayTime = 2f;
		Host.Add<Animator>(logo.gameObject);
		GameObject line = Host.Go("LineRender");
		LineRender render = Host.Add<LineRender>(line);
		render.myLineRenderer = Host.Add<LineRenderer>(line);
		render.myMaterial = new[] { new Material { name = "line0" }, new Material { name = "line1" }, new Material { name = "line2" } };
		render.animSpeed = 0.1f;
	}
}
