/*
 * Shared constants: store links, scene names, a data path, tags, and helpers that build Resources
 * paths from numeric ids, with no file extension.
 */
namespace Constant
{
	public static class Link
	{
		public const string FacebookId = "kingdomwarstowerdefense";
		public const string Rate = "https://play.google.com/store/apps/details?id=com.eldarix.kingdomwars.towerdefense";
	}

	public static class SceneName
	{
		public const string MainMenu = "MainMenu";
		public const string WorldMap = "WorldMap";
		public const string Gameplay = "Gameplay";
	}

	public static class FilePath
	{
		public const string UpgradeParameter = "Data/Upgrade";
	}

	public static class PrefabPath
	{
		public static string Map(int id)
		{
			return "Prefabs/Map/Map" + id;
		}

		/// <summary>
		/// For example, Tower(2, 5, 1) gives Prefabs/Tower/Tower2_5_1; the shop loads level 5,
		/// branch 1 of each tower this way.
		/// </summary>
		public static string Tower(int id, int level, int branch)
		{
			return "Prefabs/Tower/Tower" + id + "_" + level + "_" + branch;
		}

		public static string Enemy(int id)
		{
			return "Prefabs/Enemy/Enemy" + id;
		}

		public static string Bullet(int id)
		{
			return "Prefabs/Bullet/Bullet" + id;
		}

		public static string Explosion(int id)
		{
			return "Prefabs/Explosion/Explosion" + id;
		}

		public static string Status(int id)
		{
			return "Prefabs/Status/Status" + id;
		}

		/// <summary>
		/// The shop probes these from 0 upward and stops at the first missing one, so item ids must
		/// run without gaps.
		/// </summary>
		public static string Item(int id)
		{
			return "Prefabs/Item/Item" + id;
		}
	}

	public static class Tag
	{
		public const string Enemy = "enemy";
		public const string TowerPoint = "TowerPoint";
	}
}
