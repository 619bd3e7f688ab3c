// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity's sign-in service): sign-in is refused,
// reports are printed and answered false, the UIs print a line.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}
			public bool authenticated { get { return false; } }
			/// <summary>
			/// These are fixed values: an empty name, the id "0" and no image. In Unity they are
			/// the signed-in user's.
			/// </summary>
			public string userName { get { return ""; } }
			public string id { get { return "0"; } }
			public Texture2D image { get { return null; } }
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportScore " + board + " " + score);
			callback?.Invoke(false);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("Social.ShowAchievementsUI"); }
	}
}
