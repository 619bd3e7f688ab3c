/*
 * Fills the tower, enemy and item components listed in the Inspector with stats from CSV
 * TextAssets, and later scales those stats for upgrades. Start reads items, then each regular
 * tower group, then each enemy group, matching CSV row j to array element j. ReadMainTowerData is
 * a separate call that takes per-map values using GameData.MapId. The Increase methods multiply
 * fields in place on the same components, so repeated calls compound. Awake keeps only the
 * singleton instance alive across scene loads.
 */
using Unit;
using Unit.Enemy;
using Unit.Tower;
using System;
using System.Collections.Generic;
using Gameplay;
using Unit.Item;
using UnityEngine;

[Serializable]
public class TowerData
{
	/// <summary>
	/// Row j of this CSV supplies the stats for tower[j], so the sheet needs at least as many rows
	/// as the array has elements.
	/// </summary>
	public TextAsset csvData;
	public BaseTower[] tower;
}

[Serializable]
public class EnemyData
{
	public TextAsset csvData;
	public EnemyController[] enemy;
}

[Serializable]
public class ItemVariable
{
	public TextAsset csvData;
	public BaseItem[] item;
}

public class UnitParameterManager : SingletonMonoBehaviour<UnitParameterManager>
{
	/// <summary>
	/// The position in this array decides the subtype cast in Start (0 ArcherTower, 1 LiquidTower,
	/// 3 SlowTower), and the Increase methods use it as their towerId.
	/// </summary>
	public TowerData[] AllTowers;
	/// <summary>
	/// Index 0 must be a RaTower, 1 an AlchemyTower, 2 a ThunderTower and 3 an AutobotTower; each
	/// group uses only tower[0].
	/// </summary>
	public TowerData[] mainTower;
	public EnemyData[] AllEnemy;

	public ItemVariable AllItem;

	TowerData currentTower;
	EnemyData currentEnemy;
	BaseItem currentItem;

	public bool readUpgradeData;
	
	#region Unity Callback
	
	void Awake()
	{
    	// A second copy compares its instance ID with the registered singleton and destroys
    	// itself; DontDestroyOnLoad is still applied to the singleton's object, whichever copy
    	// runs this.
    	if (SingletonMonoBehaviour<UnitParameterManager>.Instance.gameObject.GetInstanceID() != gameObject.GetInstanceID())
    	{
        	Destroy(gameObject);
    	}
    
    	DontDestroyOnLoad(SingletonMonoBehaviour<UnitParameterManager>.Instance.gameObject);
	}

	void Start()
	{
		try
		{
			// Item i takes row i. Element 0 must be a MeteorItem and element 1 a FrozenItem, or
			// the casts below throw.
			List<Dictionary<string, object>> itemData = CSVReader.Read(AllItem.csvData);
			for (int i = 0; i < AllItem.item.Length; i++)
			{
				AllItem.item[i].id = (int)itemData[i]["id"];
				AllItem.item[i].myName = (string)itemData[i]["name"];
				AllItem.item[i].description = (string)itemData[i]["description"];
				AllItem.item[i].price = (int)itemData[i]["price"];

				// The sheet stores radius in tenths and freeze time in milliseconds: radius 25
				// gives 2.5 and freeze_time 3000 gives 3 seconds.
				if (i == 0)
				{
					((MeteorItem)AllItem.item[i]).numOfMeteor = (int)itemData[i]["num_of_meteor"];
					((MeteorItem)AllItem.item[i]).damage = (int) itemData[i]["damage"];
					((MeteorItem)AllItem.item[i]).radius = (int) itemData[i]["radius"]/10f;
				}
				else if (i == 1)
				{
					((FrozenItem)AllItem.item[i]).duration = (int) itemData[i]["freeze_time"]/1000f;
				}
			}
		}
		catch (Exception)
		{
			// Rethrowing ends Start here, so a bad item sheet also stops tower and enemy loading.
			ShowError();
			throw;
		}

		try
		{
			for (int i = 0; i < AllTowers.Length; i++)
			{
				currentTower = AllTowers[i];
				List<Dictionary<string, object>> towerdata = CSVReader.Read(currentTower.csvData);
				for (int j = 0; j < currentTower.tower.Length; j++)
				{
					// Range is stored in hundredths and reload in milliseconds: range 350 becomes
					// 3.5 and reload 1500 becomes 1.5 seconds.
					currentTower.tower[j].rangeRadius = (int) towerdata[j]["range"]/100f;
					currentTower.tower[j].id = (int)towerdata[j]["id"];
					currentTower.tower[j].level = (int)towerdata[j]["level"];
					currentTower.tower[j].branch = (int)towerdata[j]["branch"];
					currentTower.tower[j].myName = (string)towerdata[j]["name"];
					currentTower.tower[j].description = (string)towerdata[j]["description"];
					currentTower.tower[j].reloadTime = (int)towerdata[j]["reload"]/1000f;

					currentTower.tower[j].damage = (int)towerdata[j]["damage"];
					currentTower.tower[j].cost = (int)towerdata[j]["price"];
					currentTower.tower[j].sellCost = (int)towerdata[j]["sell_price"];

					// An attack_air of 0 lets the tower target NORMAL enemies only. Any other
					// value adds FLY.
					int temp = (int) towerdata[j]["attack_air"];
					if (temp == 0)
					{
						currentTower.tower[j].TYPE_FILTER = new EnemyController.ENEMY_TYPE[1];
						currentTower.tower[j].TYPE_FILTER[0] = EnemyController.ENEMY_TYPE.NORMAL;
					}
					else
					{
						currentTower.tower[j].TYPE_FILTER = new EnemyController.ENEMY_TYPE[2];
						currentTower.tower[j].TYPE_FILTER[0] = EnemyController.ENEMY_TYPE.NORMAL;
						currentTower.tower[j].TYPE_FILTER[1] = EnemyController.ENEMY_TYPE.FLY;
					}

					// Init runs before the subtype fields below are assigned, whereas
					// ReadMainTowerData calls Init after all of its fields.
					currentTower.tower[j].Init();
					// Group 2 has no extra columns. slow_percent 30 becomes 0.3 and stun_time 2000
					// becomes 2 seconds.
					if (i == 0)
					{
						((ArcherTower)currentTower.tower[j]).slowScale = (int) towerdata[j]["slow_percent"]/100f;
						((ArcherTower)currentTower.tower[j]).slowTime = (int) towerdata[j]["stun_time"]/1000f;
					}
					else if (i == 1)
					{
						((LiquidTower)currentTower.tower[j]).slowScale = (int) towerdata[j]["slow_percent"]/100f;
						((LiquidTower)currentTower.tower[j]).timeSlow = (int) towerdata[j]["stun_time"]/1000f;
					}
					else if (i == 3)
					{
						((SlowTower)currentTower.tower[j]).damageRadius = (int) towerdata[j]["aoe"]/10f;
					}
				}
			}
		}
		catch (Exception)
		{
			ShowError();
			throw;
		}

		try
		{
			for (int i = 0; i < AllEnemy.Length; i++)
			{
				currentEnemy = AllEnemy[i];
				List<Dictionary<string, object>> enemyData = CSVReader.Read(currentEnemy.csvData);
				for (int j = 0; j < currentEnemy.enemy.Length; j++)
				{
					currentEnemy.enemy[j].id = (int)enemyData[j]["id"];
					currentEnemy.enemy[j].myName = (string)enemyData[j]["name"];
					currentEnemy.enemy[j].totalHealthPoint = (int)enemyData[j]["health"];
					// Speed is divided by 40, so a sheet value of 80 gives 2.0.
					int originSpeed = (int) enemyData[j]["speed"];
					currentEnemy.enemy[j].originSpeed = originSpeed/40f; //cell/s
					currentEnemy.enemy[j].goldBonus = (int) enemyData[j]["value"];
					currentEnemy.enemy[j].life = (int)enemyData[j]["life"];
					currentEnemy.enemy[j].description = (string)enemyData[j]["description"];
					currentEnemy.enemy[j].gemDrop = (int)enemyData[j]["gem_drop"];
					// The drop rate stays a whole percent and is not scaled.
					currentEnemy.enemy[j].dropRate = (int)enemyData[j]["percent_drop"];
				}
			}
		}
		catch (Exception)
		{
			ShowError();
			throw;
		}
	}

	#endregion
	
	/// <summary>
	/// Shared by all three blocks in Start, so the message does not say which sheet failed.
	/// </summary>
	static private	void ShowError()
	{
		Debug.LogError("File .csv không tồn tại hoặc dữ liệu không đúng định dạng!");
	}

	/// <summary>
	/// Must run after GameData.MapId is set. Row mapId supplies the per-map numbers (range, price
	/// and the subtype stats), while id, level, branch, name, description and attack_air always
	/// come from row 0, so each sheet needs more than mapId rows.
	/// </summary>
	public void ReadMainTowerData()
	{
		var mapId = Singleton<GameData>.Instance.MapId;
		for (int i = 0; i < mainTower.Length; i++)
		{
			List<Dictionary<string, object>> towerdata = CSVReader.Read(mainTower[i].csvData);
			mainTower[i].tower[0].rangeRadius = (int) towerdata[mapId]["range"]/100f;
			mainTower[i].tower[0].id = (int)towerdata[0]["id"];
			mainTower[i].tower[0].level = (int)towerdata[0]["level"];
			mainTower[i].tower[0].branch = (int)towerdata[0]["branch"];
			mainTower[i].tower[0].myName = (string)towerdata[0]["name"];
			mainTower[i].tower[0].description = (string)towerdata[0]["description"];
			mainTower[i].tower[0].cost = (int) towerdata[mapId]["price"];

			int temp = (int)towerdata[0]["attack_air"];
			if (temp == 0)
			{
				mainTower[i].tower[0].TYPE_FILTER = new EnemyController.ENEMY_TYPE[1];
				mainTower[i].tower[0].TYPE_FILTER[0] = EnemyController.ENEMY_TYPE.NORMAL;
			}
			else
			{
				mainTower[i].tower[0].TYPE_FILTER = new EnemyController.ENEMY_TYPE[2];
				mainTower[i].tower[0].TYPE_FILTER[0] = EnemyController.ENEMY_TYPE.NORMAL;
				mainTower[i].tower[0].TYPE_FILTER[1] = EnemyController.ENEMY_TYPE.FLY;
			}

			if (i == 0)
			{
				((RaTower)mainTower[i].tower[0]).timeBurn = (int) towerdata[mapId]["time_burn"]/1000f;
				((RaTower)mainTower[i].tower[0]).damage = (int) towerdata[mapId]["damage"];
				((RaTower)mainTower[i].tower[0]).dps = (int) towerdata[mapId]["dam_per_sec"];
				((RaTower)mainTower[i].tower[0]).skillCooldown = (int) towerdata[mapId]["cooldown"];
				((RaTower)mainTower[i].tower[0]).reloadTime = (int) towerdata[mapId]["reload"]/1000f;
			}
			else if (i == 1)
			{
				((AlchemyTower)mainTower[i].tower[0]).damage = (int) towerdata[mapId]["damage"];
				((AlchemyTower)mainTower[i].tower[0]).slowScale = (int) towerdata[mapId]["slow_percent"]/100f;
				((AlchemyTower)mainTower[i].tower[0]).duration[0] = (int) towerdata[mapId]["slow_time"]/1000f;
				((AlchemyTower)mainTower[i].tower[0]).duration[1] = (int) towerdata[mapId]["freeze_time"]/1000f;
				((AlchemyTower)mainTower[i].tower[0]).maxTarget = (int) towerdata[mapId]["max_target"];
				((AlchemyTower)mainTower[i].tower[0]).reload_time[0] = (int) towerdata[mapId]["reload_slow"]/1000f;
				((AlchemyTower)mainTower[i].tower[0]).reload_time[1] = (int) towerdata[mapId]["reload_freeze"]/1000f;
				((AlchemyTower)mainTower[i].tower[0]).shatterRate = (int) towerdata[mapId]["break_percent"];

			}
			else if (i == 2)
			{
				((ThunderTower)mainTower[i].tower[0]).damage = (int) towerdata[mapId]["damage"];
				((ThunderTower)mainTower[i].tower[0]).reloadTime = (int) towerdata[mapId]["reload"]/1000f;
				((ThunderTower)mainTower[i].tower[0]).skillDamage = (int) towerdata[mapId]["aoe_damage"];
				((ThunderTower)mainTower[i].tower[0]).skillCooldown = (int) towerdata[mapId]["cooldown"];
			}
			else if (i == 3)
			{
				((AutobotTower)mainTower[i].tower[0]).damages[0] = (int)towerdata[mapId]["mine_damage"];
				((AutobotTower)mainTower[i].tower[0]).damages[1] = (int)towerdata[mapId]["octo_damage"];
				((AutobotTower)mainTower[i].tower[0]).damages[2] = (int)towerdata[mapId]["trap_dps"];
				((AutobotTower)mainTower[i].tower[0]).damages[3] = (int)towerdata[mapId]["sentinel_damage"];
				((AutobotTower)mainTower[i].tower[0]).reload_time[0] = (int) towerdata[mapId]["reload_mine"]/1000f;
				((AutobotTower)mainTower[i].tower[0]).reload_time[1] = (int) towerdata[mapId]["reload_pull"]/1000f;
				((AutobotTower)mainTower[i].tower[0]).reload_time[2] = (int) towerdata[mapId]["reload_trap"]/1000f;
				((AutobotTower)mainTower[i].tower[0]).reload_time[3] = (int) towerdata[mapId]["reload_sen"]/1000f;
				((AutobotTower)mainTower[i].tower[0]).maxNumOfEnemiesPulled = (int) towerdata[mapId]["max_pull_enemy"];
				((AutobotTower)mainTower[i].tower[0]).spikeTrapDuration = (int) towerdata[mapId]["trap_duration"];
				((AutobotTower)mainTower[i].tower[0]).maxNumOfSentinel = (int) towerdata[mapId]["max_sentinel"];
			}
			// Init runs only after every common and subtype field has been filled.
			mainTower[i].tower[0].Init();
		}
	}

	/// <summary>
	/// Damage is multiplied by (100 + percent) / 100 on every level of the group: percent 20 gives
	/// ×1.2, and two such calls give ×1.44.
	/// </summary>
	public void IncreaseDamage(int towerId, int percent)
	{
		foreach(var tower in AllTowers[towerId].tower)
		{
			tower.damage *= (100f + percent) / 100f;
		}
	}

	public void IncreaseRange(int towerId, int percent)
	{
		foreach (var tower in AllTowers[towerId].tower)
		{
			tower.rangeRadius *= (100f + percent) / 100f;
			// Copies the new radius into range.radius so that it matches rangeRadius.
			tower.range.radius = tower.rangeRadius;
		}
	}

	public void IncreaseAttackSpeed(int towerId, int percent)
	{
		foreach(var tower in AllTowers[towerId].tower)
		{
			// Reload time shrinks by (100 - percent) / 100: percent 20 gives ×0.8. A percent of
			// 100 makes it zero, and larger values make it negative.
			tower.reloadTime *=  (100f - percent) / 100f;
		}
	}

	/// <summary>
	/// Every tower in the group is cast to LiquidTower, so this only works for group 1.
	/// </summary>
	public void IncreaseStunTime(int towerId, int percent)
	{
		foreach(var tower in AllTowers[towerId].tower)
		{
			((LiquidTower) tower).timeSlow *= (100f + percent) / 100f;
		}
	}

	/// <summary>
	/// Every tower in the group is cast to SlowTower, so this only works for group 3.
	/// </summary>
	public void IncreaseAOE(int towerId, int percent)
	{
		foreach (var tower in AllTowers[towerId].tower)
		{
			((SlowTower) tower).damageRadius *= (100f + percent)/100f;
		}
	}
}
