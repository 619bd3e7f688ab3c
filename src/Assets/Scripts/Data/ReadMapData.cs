/*
 * Loads one mission into the GameData singleton: the Mission CSV row at the map id, its item and
 * tower locks, and then its Wave CSV. Finally it raises ReadMissionDataDone. Start does this for
 * GameData's current map id.
 */
using System;
using System.Collections.Generic;
using Gameplay;
using UnityEngine;

namespace Data
{
	public class ReadMapData : MonoBehaviour
	{
		private const string MissionPath = "Data/Mission";
		private const string WavePath = "Data/Wave/Wave";

		private void Start()
		{
			ReadMapByID(Singleton<GameData>.Instance.MapId);
		}

		public static void ReadMapByID(int id)
		{
			GameData gameData = Singleton<GameData>.Instance;
			// The id indexes data rows directly, so id 0 is the first row after the header; an id
			// beyond the last row throws.
			Dictionary<string, object> mission = CSVReader.Read(MissionPath)[id];

			gameData.TotalHealth = (int)mission["health"];
			gameData.OriginGold = (int)mission["gold"];
			gameData.rate3Star = (int)mission["star3"];
			gameData.rate2Star = (int)mission["star2"];
			gameData.TimeShowButtonNextWave = (int)mission["time_show"];
			gameData.TimeAutoNextWave = (int)mission["time_auto"];

			//lock_item: item ids; lock_tower: id-level-branch; both separated by spaces
			Array.Clear(gameData.itemLock, 0, gameData.itemLock.Length);
			// SplitCell takes an object because a cell holding a single number was stored as an
			// int. For example, "1 3" locks items 1 and 3, and an empty cell locks none.
			foreach (string item in SplitCell(mission["lock_item"]))
			{
				gameData.itemLock[int.Parse(item)] = true;
			}

			gameData.listLock.Clear();
			foreach (string tower in SplitCell(mission["lock_tower"]))
			{
				// For example, "2-3-1" becomes TowerInfo(2, 3, 1).
				string[] info = tower.Split('-');
				gameData.listLock.Add(new TowerInfo(int.Parse(info[0]), int.Parse(info[1]), int.Parse(info[2])));
			}

			gameData.ClearListEnemy();
			foreach (Dictionary<string, object> row in CSVReader.Read(WavePath + id))
			{
				gameData.SetEnemyStartInfo((int)row["wave"], (int)row["no"], (int)row["time"], (int)row["id"], (int)row["gate"]);
			}

			ApplicationEvent.ReadData.ReadMissionDataDone.Invoke();
		}

		private static string[] SplitCell(object cell)
		{
			return cell.ToString().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
