/*
 * Static UnityEvents, grouped by topic, that act as a shared broadcast bus: a sender calls Invoke,
 * and every listener added to that event runs at once inside the same call. Because they are
 * static, they outlive scene loads, and a listener stays attached until something removes it.
 */
using UnityEngine.Events;

public static class ApplicationEvent
{
	public static class IAPProcess
	{
		public static readonly UnityEvent NoAdsSuccess = new UnityEvent();
		public static readonly UnityEvent Success = new UnityEvent();
	}

	public static class GameServices
	{
		public static readonly UnityEvent ShowAchievement = new UnityEvent();
		public static readonly UnityEvent ShowLeaderboard = new UnityEvent();
		public static readonly UnityEvent GetThreeStar = new UnityEvent();
		public static readonly UnityEvent GetStar = new UnityEvent();
		public static readonly UnityEvent CountEnemy = new UnityEvent();
		public static readonly UnityEvent UseMeteor = new UnityEvent();
		public static readonly UnityEvent UseBlizzard = new UnityEvent();
		public static readonly UnityEvent WatchVideo = new UnityEvent();
		/// <summary>
		/// UpgradeController.OnClickBuy invokes one of these four by upgrade id: 0 is archer, 1
		/// liquid, 2 light and 3 bomb.
		/// </summary>
		public static readonly UnityEvent UpgradeArcher = new UnityEvent();
		public static readonly UnityEvent UpgradeLiquid = new UnityEvent();
		public static readonly UnityEvent UpgradeLight = new UnityEvent();
		public static readonly UnityEvent UpgradeBomb = new UnityEvent();
	}

	public static class Popup
	{
		public static readonly UnityEvent ShowComingSoon = new UnityEvent();
	}

	public static class BackgroundMusic
	{
		/// <summary>
		/// Config.AllConfigChange invokes Play when music is on and Stop when it is off.
		/// </summary>
		public static readonly UnityEvent Play = new UnityEvent();
		public static readonly UnityEvent Stop = new UnityEvent();
	}

	public static class ReadData
	{
		/// <summary>
		/// ReadMapData.ReadMapByID invokes this after filling GameData from the mission and wave
		/// data.
		/// </summary>
		public static readonly UnityEvent ReadMissionDataDone = new UnityEvent();
	}

	public static readonly UnityEvent RestartMission = new UnityEvent();

	public static class TowerPointSound
	{
		public static readonly UnityEvent StartBuild = new UnityEvent();
		public static readonly UnityEvent FinishBuild = new UnityEvent();
	}

	public static class EnemySound
	{
		public static readonly UnityEvent SmallDead = new UnityEvent();
		public static readonly UnityEvent NormalDead = new UnityEvent();
		public static readonly UnityEvent LargeDead = new UnityEvent();
		public static readonly UnityEvent BossDead = new UnityEvent();
		public static readonly UnityEvent Enemy3Dead = new UnityEvent();
		public static readonly UnityEvent BirdDie = new UnityEvent();
		public static readonly UnityEvent Enemy2Die = new UnityEvent();
		public static readonly UnityEvent SpiderDie = new UnityEvent();
		public static readonly UnityEvent Enemy0Die = new UnityEvent();
	}

	public static class BulletSound
	{
		public static readonly UnityEvent Stun = new UnityEvent();
		public static readonly UnityEvent Arrow = new UnityEvent();
	}
}
