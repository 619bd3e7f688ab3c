// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi): the platform whose UIs print a
// line; sign-in itself goes through Social, which refuses it.
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		// Nothing to set up: Social already answers for this platform.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
		/// <summary>
		/// The plug-in's Activate makes this platform Social.Active; here Social is left as it was.
		/// </summary>
		public static void Activate() { }

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games: achievements UI");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("Play Games: leaderboard UI " + leaderboardId);
		}
	}
}
