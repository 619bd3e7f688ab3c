/*
 * Keeps the running state of one mission in a shared singleton: health, gold, wave counters, each
 * wave's enemy spawn schedule, the points of each enemy path, and towers locked behind ads. The
 * property setters clamp their values. Setting TotalHealth refills CurrentHealth, and setting
 * OriginGold resets Gold, so set the totals before the current values. ResetMission puts health,
 * wave, speed, flags and gold back to their starting values and pushes them to the UI.
 * SetEnemyStartInfo builds the schedule by list insertion, so entries must arrive in order of wave
 * and then of slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	/// <summary>
	/// One scheduled spawn. GameplayManager divides time by 1000 to get the delay in seconds, and
	/// gate is passed to the enemy's Init.
	/// </summary>
	public struct EnemyStartInfo
	{
		public int time;
		public int id;
		public int gate;

		public EnemyStartInfo(int time, int id, int gate)
		{
			this.time = time;
			this.id = id;
			this.gate = gate;
		}
	}

	//Structure tower upgrade via ads
	public struct TowerInfo
	{
		public int id;
		public int level;
		public int branch;

		public TowerInfo(int id, int level, int branch)
		{
			this.id = id;
			this.level = level;
			this.branch = branch;
		}
	}

	public class GameData : Singleton<GameData>
	{
		//Line Fix
		private List<List<Vector3>> listLinePoint = new List<List<Vector3>>();

		//Star counter
		public int rate3Star;
		public int rate2Star;

		//Tower upgrade via ads
		//This will save until refresh game
		public List<TowerInfo> listLock = new List<TowerInfo>();
		//We have 5 tower, index is (tower id)-1
		public bool[] itemLock = new bool[5];

		private int currentHealth;

		public int CurrentHealth
		{
			get
			{
				return currentHealth;
			}
			set
			{
				currentHealth = value;
				// Keeps health in 0..TotalHealth. For example, with TotalHealth 20, setting 25
				// stores 20 and setting -1 stores 0.
				if (currentHealth < 0)
				{
					currentHealth = 0;
				}
				else if (currentHealth > TotalHealth)
				{
					currentHealth = TotalHealth;
				}
			}
		}

		private int totalHealth;

		public int TotalHealth
		{
			get
			{
				return totalHealth;
			}
			set
			{
				totalHealth = value;
				if (totalHealth < 0)
				{
					totalHealth = 0;
				}
				// Any change of the total refills current health to the new total.
				currentHealth = totalHealth;
			}
		}

		private int originGold;

		public int OriginGold
		{
			get
			{
				return originGold;
			}
			set
			{
				originGold = value;
				if (originGold < 0)
				{
					originGold = 0;
				}
				// Changing the starting gold also resets the current gold to it.
				gold = originGold;
			}
		}

		private int gold;

		public int Gold
		{
			get
			{
				return gold;
			}
			set
			{
				gold = value;
				if (gold < 0)
				{
					gold = 0;
				}
			}
		}

		private List<List<EnemyStartInfo>> listEnemyStartInfo = new List<List<EnemyStartInfo>>();

		public int MapId { get; set; }

		public int TotalWave { get; set; }

		public int CurrentWave { get; set; }

		public int TimeShowButtonNextWave { get; set; }

		public int TimeAutoNextWave { get; set; }

		public float GameSpeed { get; set; }

		public bool IsGamePaused { get; set; }

		public bool IsBuying { get; set; }

		public bool IsGameOver { get; set; }

		public int NumberOfLine { get; set; }

		public int NumberOfEnemyActive { get; set; }

		public GameData()
		{
			CurrentWave = -1;
			// TotalHealth is still 0 at this point, so CurrentHealth also starts at 0.
			CurrentHealth = TotalHealth;
		}

		public void ResetMission()
		{
			// Writes the backing fields directly, so the setters' clamping and refill are skipped.
			currentHealth = totalHealth;
			UIManagerSingleton<UIManager>.Instance.SetHealthStatus(currentHealth, totalHealth);

			NumberOfEnemyActive = 0;

			CurrentWave = -1;
			UIManagerSingleton<UIManager>.Instance.SetTextWaveStatus(1);
			GameSpeed = 1f;
			IsGamePaused = false;
			IsGameOver = false;
			IsBuying = false;

			Gold = OriginGold;
			UIManagerSingleton<UIManager>.Instance.SetCrystal(OriginGold);
		}

		public void InsertLinePoint(int index, List<Vector3> listPoint)
		{
			listLinePoint.Insert(index, listPoint);
		}

		public List<Vector3> GetLinePoint(int index)
		{
			if (index >= listLinePoint.Count)
			{
				index = listLinePoint.Count - 1;
			}
			return listLinePoint[index];
		}

		public void ClearListLinePoint()
		{
			listLinePoint.Clear();
		}

		public void SetEnemyStartInfo(int wave, int no, int time, int id, int gate)
		{
			EnemyStartInfo info = new EnemyStartInfo(time, id, gate);

			// A wave list is created only when wave is at least Count. List.Insert throws unless
			// wave equals Count and no is at most the wave's current length. For example, (wave 0,
			// no 0) creates wave 0 and (wave 0, no 1) appends to it.
			if (wave >= listEnemyStartInfo.Count)
			{
				List<EnemyStartInfo> listTemp = new List<EnemyStartInfo>();

				listTemp.Insert(no, info);
				listEnemyStartInfo.Insert(wave, listTemp);
			}
			else
			{
				List<EnemyStartInfo> listTemp = listEnemyStartInfo[wave];

				listTemp.Insert(no, info);
			}

			// Taken from the most recent call, so the highest wave has to be written last.
			TotalWave = wave + 1;
		}

		public List<EnemyStartInfo> GetListEnemyStartInfoByWave(int wave)
		{
			if (wave >= listEnemyStartInfo.Count)
			{
				// Returns null for a wave beyond the schedule.
				return null;
			}
			return listEnemyStartInfo[wave];
		}

		public void ClearListEnemy()
		{
			listEnemyStartInfo.Clear();
		}
		//id: tower id
		//level: tower level
		//branch: tower's branch
		//Returns true when this tower is locked
		public bool CheckTowerLock(int id, int level, int branch)
		{
			// Linear scan. The result is true only when one entry matches id, level and branch
			// together.
			for (int i = 0; i < listLock.Count; i++)
			{
				if (id == listLock[i].id)
				{
					if (level == listLock[i].level)
					{
						if (branch == listLock[i].branch)
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
