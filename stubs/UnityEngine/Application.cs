// Stand-in for UnityEngine (Unity engine): Time (simulated: a fixed step per frame), Application, Screen,
// SleepTimeout, RuntimePlatform, Debug, Handheld.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static double now, unscaledNow;

		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static float unscaledDeltaTime { get; private set; }

		internal static void Reset()
		{
			now = unscaledNow = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}

		// One frame: 1/Application.targetFrameRate seconds (1/30 while it is not set).
		internal static void Advance()
		{
			// The step is fixed rather than measured from real frame time as in Unity.
			unscaledDeltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;
			deltaTime = unscaledDeltaTime * timeScale;
			unscaledNow += unscaledDeltaTime;
			now += deltaTime;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always Android here, whatever the machine; Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { EngineHost.Quit(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}
}
