/*
 * Links game events to Google Play Games achievements and an enemies-killed leaderboard. Start
 * copies the current totals from UserData into local counters, subscribes the handlers to
 * ApplicationEvent.GameServices, activates PlayGamesPlatform and signs in. Each counter handler
 * reads the total again and, if it has grown past a tier threshold, reports that tier's
 * achievement at 100 percent. Upgrade events report fixed achievements directly.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GameServicesManager : MonoBehaviour
{
	/// <summary>
	/// Each threshold array is read at indices 0 to 3 and at its last index, so it needs at least
	/// four entries, checked in ascending order.
	/// </summary>
	public int[] threeStarRequired;
	public int[] countStarRequired;
	public int[] countEnemyRequired;
	public int[] meteorUsedRequired;
	public int[] blizzardUsedRequired;
	public int[] videoWatchedRequired;

	private int countThreeStar;
	private int countStar;
	private int countEnemy;
	private int meteorUsed;
	private int blizzardUsed;
	private int videoCount;

	void Start()
	{
		InitData();
		AddListener();
		
		// The client is configured and set as the platform instance before Activate, so that
		// Social.localUser.Authenticate goes through Play Games.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(OnAutheticate);
		DontDestroyOnLoad(gameObject);
	}

	private void AddListener()
	{
		ApplicationEvent.GameServices.ShowAchievement.AddListener(ShowAchievement);
		ApplicationEvent.GameServices.ShowLeaderboard.AddListener(ShowLeaderboard);
		
		ApplicationEvent.GameServices.GetThreeStar.AddListener(HandleThreeStar);
		ApplicationEvent.GameServices.GetStar.AddListener(HandleCountStar);
		ApplicationEvent.GameServices.CountEnemy.AddListener(HandleCountEnemy);
		
		ApplicationEvent.GameServices.UseMeteor.AddListener(HandleMeteorUsed);
		ApplicationEvent.GameServices.UseBlizzard.AddListener(HandleBlizzardUsed);
		
		ApplicationEvent.GameServices.WatchVideo.AddListener(HandleVideoWatched);
		
		ApplicationEvent.GameServices.UpgradeArcher.AddListener(HandleUpgradeArcher);
		ApplicationEvent.GameServices.UpgradeLiquid.AddListener(HandleUpgradeLiquid);
		ApplicationEvent.GameServices.UpgradeLight.AddListener(HandleUpgradeLight);
		ApplicationEvent.GameServices.UpgradeBomb.AddListener(HandleUpgradeBomb);		
	}

	private void InitData()
	{
		countThreeStar = Singleton<UserData>.Instance.GetThreeStarCount();
		countStar = Singleton<UserData>.Instance.GetStarCount();
		countEnemy = Singleton<UserData>.Instance.EnemyKilled;
		meteorUsed = Singleton<UserData>.Instance.MeteorUsed;
		blizzardUsed = Singleton<UserData>.Instance.BlizzardUsed;
		videoCount = Singleton<UserData>.Instance.VideoCount;
	}

	private void OnAutheticate(bool success)
	{
		if (success)
		{
			Debug.Log("Dang nhap thanh cong");
		}
		else
		{
			Debug.Log("Khong dang nhap duoc");
		}
	}
	private void ShowLeaderboard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ENEMIES_KILLED_ID");
	}

	private void ShowAchievement()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Xu ly collect So sao
	/// </summary>
	private void HandleThreeStar()
	{
		// Once the cached count reaches the last threshold, no further reports are made.
		if (countThreeStar >= threeStarRequired[threeStarRequired.Length - 1]) return;
		var newCountThreeSatr = Singleton<UserData>.Instance.GetThreeStarCount();
		// Only the tier matching the current total is reported. With thresholds {1,5,10,20},
		// cached 0 and new 12, only tier 3 is sent and tiers 1 and 2 are skipped in this call. The
		// cached count changes only when a report is made.
		if (countThreeStar < newCountThreeSatr && GetAchievementThreeStarId(newCountThreeSatr) != null)
		{
			countThreeStar = newCountThreeSatr;
			Social.ReportProgress(GetAchievementThreeStarId(countThreeStar), 100.0f, (bool success) =>
			{
				Debug.Log(success);
			});
		}
	}

	private string GetAchievementThreeStarId(int count)
	{
		// A count below the first threshold returns null, and a count at or above the fourth
		// returns tier 4.
		if (count < threeStarRequired[0]) return null;
		else if (count < threeStarRequired[1]) return "ACHIEVEMENT_THREE_STAR_1_ID";
		else if (count < threeStarRequired[2]) return "ACHIEVEMENT_THREE_STAR_2_ID";
		else if (count < threeStarRequired[3]) return "ACHIEVEMENT_THREE_STAR_3_ID";
		return "ACHIEVEMENT_THREE_STAR_4_ID";
	}

	/// <summary>
	/// Xu ly collect So sao
	/// </summary>
	private void HandleCountStar()
	{
		// Works the same way as HandleThreeStar, using the total star count and countStarRequired.
		if (countStar >= countStarRequired[countStarRequired.Length - 1]) return;
		var newCountStar = Singleton<UserData>.Instance.GetStarCount();
		if (countStar < newCountStar && GetAchievementCountStarId(newCountStar) != null)
		{
			countStar = newCountStar;
			Social.ReportProgress(GetAchievementCountStarId(countStar), 100.0f, (bool success) =>
			{
			});
		}
	}

	private string GetAchievementCountStarId(int count)
	{
		if (count < countStarRequired[0]) return null;
		else if(count < countStarRequired[1]) return "ACHIEVEMENT_STAR_1_ID";
		else if (count < countStarRequired[2]) return "ACHIEVEMENT_STAR_2_ID";
		else if (count < countStarRequired[3]) return "ACHIEVEMENT_STAR_3_ID";
		return "ACHIEVEMENT_STAR_4_ID";
	}

	/// <summary>
	/// Xu ly so Meteor da su dung
	/// </summary>
	private void HandleMeteorUsed()
	{
		// Works the same way as HandleThreeStar, using MeteorUsed and meteorUsedRequired.
		if (meteorUsed >= meteorUsedRequired[meteorUsedRequired.Length - 1]) return;
		var newMeteorUsed = Singleton<UserData>.Instance.MeteorUsed;
		if (meteorUsed < newMeteorUsed && GetAchievementMeteorId(newMeteorUsed) != null)
		{
			meteorUsed = newMeteorUsed;
			Social.ReportProgress(GetAchievementMeteorId(meteorUsed), 100.0f, (bool success) =>
			{
			});
		}
	}

	private string GetAchievementMeteorId(int count)
	{
		if (count < meteorUsedRequired[0]) return null;
		else if (count < meteorUsedRequired[1]) return "ACHIEVEMENT_METEOR_1_ID";
		else if (count < meteorUsedRequired[2]) return "ACHIEVEMENT_METEOR_2_ID";
		else if (count < meteorUsedRequired[3]) return "ACHIEVEMENT_METEOR_3_ID";
		return "ACHIEVEMENT_METEOR_4_ID";
	}

	/// <summary>
	/// Xu ly so Lanh da su du
	/// </summary>
	private void HandleBlizzardUsed()
	{
		// Works the same way as HandleThreeStar, using BlizzardUsed and blizzardUsedRequired.
		if (blizzardUsed >= blizzardUsedRequired[blizzardUsedRequired.Length - 1]) return;
		var newBlizzardUsed = Singleton<UserData>.Instance.BlizzardUsed;
		if (blizzardUsed < newBlizzardUsed && GetAchievementBlizzardId(newBlizzardUsed) != null)
		{
			blizzardUsed = newBlizzardUsed;
			Social.ReportProgress(GetAchievementBlizzardId(blizzardUsed), 100.0f, (bool success) =>
			{
			});
		}
	}

	private string GetAchievementBlizzardId(int count)
	{
		if (count < blizzardUsedRequired[0]) return null;
		else if (count < blizzardUsedRequired[1]) return "ACHIEVEMENT_BLIZZARD_1_ID";
		else if (count < blizzardUsedRequired[2]) return "ACHIEVEMENT_BLIZZARD_2_ID";
		else if (count < blizzardUsedRequired[3]) return "ACHIEVEMENT_BLIZZARD_3_ID";
		return "ACHIEVEMENT_BLIZZARD_4_ID";
	}

	/// <summary>
	/// Xu ly so video da xem
	/// </summary>
	private void HandleVideoWatched()
	{
		// Works the same way as HandleThreeStar, using VideoCount and videoWatchedRequired.
		if (videoCount >= videoWatchedRequired[videoWatchedRequired.Length - 1]) return;
		var newVideoCount = Singleton<UserData>.Instance.VideoCount;
		if (videoCount < newVideoCount && GetAchievementVideoId(newVideoCount) != null)
		{
			videoCount = newVideoCount;
			Social.ReportProgress(GetAchievementVideoId(videoCount), 100.0f, (bool success) =>
			{
			});
		}

	}

	private string GetAchievementVideoId(int count)
	{
		if (count < videoWatchedRequired[0]) return null;
		else if (count < videoWatchedRequired[1]) return "ACHIEVEMENT_VIDEO_1_ID";
		else if (count < videoWatchedRequired[2]) return "ACHIEVEMENT_VIDEO_2_ID";
		else if (count < videoWatchedRequired[3]) return "ACHIEVEMENT_VIDEO_3_ID";
		return "ACHIEVEMENT_VIDEO_4_ID";
	}

	private void HandleCountEnemy()
	{
		var newEnemyKilled  = Singleton<UserData>.Instance.EnemyKilled;
		if (countEnemy < newEnemyKilled)
		{
			var lastCountEnemy = countEnemy;
			countEnemy = newEnemyKilled;
			// The leaderboard score is sent on every increase, even after all achievement tiers
			// are passed.
			Social.ReportScore(countEnemy, "LEADERBOARD_ENEMIES_KILLED_ID", (bool success) =>
			{
			});

			// The check uses the previous count so that crossing the last threshold is still
			// reported. With a last threshold of 1000, going from 990 to 1005 reports tier 4, and
			// the next increase skips the report.
			if (lastCountEnemy < countEnemyRequired[countEnemyRequired.Length - 1] && GetAchievementCountEnemyId(countEnemy) != null)
			{
				Social.ReportProgress(GetAchievementCountEnemyId(countEnemy), 100.0f, (bool success) =>
				{
				});
			}

		}
	}

	private string GetAchievementCountEnemyId(int count)
	{
		if (count < countEnemyRequired[0]) return null;
		if (count < countEnemyRequired[1]) return "ACHIEVEMENT_ENEMY_1_ID";
		if (count < countEnemyRequired[2]) return "ACHIEVEMENT_ENEMY_2_ID";
		if (count < countEnemyRequired[3]) return "ACHIEVEMENT_ENEMY_3_ID";
		return "ACHIEVEMENT_ENEMY_4_ID";
	}

	private void HandleUpgradeArcher()
	{
		// Each upgrade event sends 100 percent for this fixed achievement again, and the result is
		// ignored.
		Social.ReportProgress("ACHIEVEMENT_UPGRADE_ARCHER_ID", 100.0f, (bool success) =>
		{
		});
	}

	private void HandleUpgradeLiquid()
	{
		Social.ReportProgress("ACHIEVEMENT_UPGRADE_LIQUID_ID", 100.0f, (bool success) =>
		{
		});
	}

	private void HandleUpgradeLight()
	{
		Social.ReportProgress("ACHIEVEMENT_UPGRADE_LIGHT_ID", 100.0f, (bool success) =>
		{
		});
	}

	private void HandleUpgradeBomb()
	{
		Social.ReportProgress("ACHIEVEMENT_UPGRADE_BOMB_ID", 100.0f, (bool success) =>
		{
		});
	}
}
