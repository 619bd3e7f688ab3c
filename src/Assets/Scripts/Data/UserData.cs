/*
 * Holds the player's persistent state as a serializable singleton. Each property setter and
 * SetLevelOfUpgrade writes through to UserDataManager.WriteUserData, so every single assignment
 * triggers a full write. Mission states and item counts live in their own objects. The star
 * queries add up or filter the mission list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserDataMission
{
	public List<MissionState> Data = new List<MissionState>();
}

public class UserItemData
{
	public int[] quantityOfItem = new int[5];
}

[Serializable]
public class UserData : Singleton<UserData>
{
	public int gem;
	//Main towers at 0/2/4/6, index is id*2+branch-1
	public bool[] pTowerData = new bool[8];
	[SerializeField]
	private int[] levelOfUpgrade = new int[4];
	[SerializeField]
	private bool isNoAds;
	[SerializeField]
	private bool isX2Gem;
	[SerializeField]
	private int enemyKilled;
	[SerializeField]
	private int meteorUsed;
	[SerializeField]
	private int blizzardUsed;
	[SerializeField]
	private int videoCount;

	//Kept in mission.txt and item.txt, not in the user data
	public UserDataMission UserDataMission { get; } = new UserDataMission();

	public UserItemData UserItemData { get; } = new UserItemData();

	public int Gem
	{
		get { return gem; }
		set { gem = value; Save(); }
	}

	public bool IsNoAds
	{
		get { return isNoAds; }
		set { isNoAds = value; Save(); }
	}

	public bool IsX2Gem
	{
		get { return isX2Gem; }
		set { isX2Gem = value; Save(); }
	}

	public int EnemyKilled
	{
		get { return enemyKilled; }
		set { enemyKilled = value; Save(); }
	}

	public int MeteorUsed
	{
		get { return meteorUsed; }
		set { meteorUsed = value; Save(); }
	}

	public int BlizzardUsed
	{
		get { return blizzardUsed; }
		set { blizzardUsed = value; Save(); }
	}

	public int VideoCount
	{
		get { return videoCount; }
		set { videoCount = value; Save(); }
	}

	private void Save()
	{
		SingletonMonoBehaviour<UserDataManager>.Instance.WriteUserData();
	}

	public void SetMissionState(int id, MissionState state)
	{
		// id must be below Data.Count, since the list indexer throws otherwise. Unlike the
		// setters, this method writes nothing to storage by itself.
		UserDataMission.Data[id] = state;
	}

	public int GetStarCount()
	{
		int count = 0;
		foreach (MissionState state in UserDataMission.Data)
		{
			// Each state above Zero adds its own numeric value, so a mission counts as many stars
			// as its state's number.
			if (state > MissionState.Zero)
			{
				count += (int)state;
			}
		}
		return count;
	}

	public int GetThreeStarCount()
	{
		return UserDataMission.Data.FindAll(state => state == MissionState.ThreeStar).Count;
	}

	public int GetLevelOfUpgrade(int towerId)
	{
		// towerId indexes a four-entry array, so only 0 to 3 are valid.
		return levelOfUpgrade[towerId];
	}

	public void SetLevelOfUpgrade(int towerId, int level)
	{
		levelOfUpgrade[towerId] = level;
		Save();
	}
}
