/*
 * Stores mission progress and item counts in two text files under persistentDataPath, and stores
 * config and user data as JSON in PlayerPrefs. Each text file has a count on its first line and
 * '@'-separated integers on its second. Start loads both files into the UserData singleton and
 * writes defaults when a file is missing. The Write methods replace a whole file or PlayerPrefs
 * key from the singletons, and only the config is saved automatically, on quit.
 */
using UnityEngine;
using System.IO;

public class UserDataManager : SingletonMonoBehaviour<UserDataManager>
{
	private void Start()
	{
		// DontDestroyOnLoad targets the registered instance before the duplicate check, and a
		// duplicate returns before reading, so the files are loaded once.
		DontDestroyOnLoad(SingletonMonoBehaviour<UserDataManager>.Instance.gameObject);

		if (SingletonMonoBehaviour<UserDataManager>.Instance.gameObject.GetInstanceID() != gameObject.GetInstanceID())
		{
			Destroy(gameObject);
			return;
		}
		
		ReadMissionData();
		ReadItemData();
	}

	private void ReadMissionData()
	{
		string file_path = Application.persistentDataPath + "/mission.txt";
		// While the "thank" key is 0 or missing, an existing mission file is overwritten with
		// defaults and NeedShowThank is raised; the key is then set to 1, so later launches read
		// the file.
		bool hasNewMap = PlayerPrefs.GetInt("thank", 0) == 1 ? true : false;
		try
		{
			if (!File.Exists(file_path))
			{
				CreateMissionTextFile(file_path);
				PlayerPrefs.SetInt("thank", 1);
			}
			else if (!hasNewMap)
			{
				CreateMissionTextFile(file_path);
				PlayerPrefs.SetInt("thank", 1);
				Singleton<Config>.Instance.NeedShowThank = true;
			}
			else
			{
				StreamReader readerMission = File.OpenText(file_path);
				int size = int.Parse(readerMission.ReadLine());
				string str = readerMission.ReadLine();
				string[] temp = new string[size];
				// The count limit lets both layouts parse. The created file has no trailing '@',
				// while WriteMissionData ends with one; for "1@2@" with size 2 the split gives
				// "1", "2" and an empty string, and the empty one is never parsed.
				temp = str.Split(new char[] { '@' }, size + 1);
				Singleton<UserData>.Instance.UserDataMission.Data.Clear();
				for (int i = 0; i < size; i++)
				{
					// Data was cleared first, so it ends up with exactly size entries.
					Singleton<UserData>.Instance.UserDataMission.Data.Add((MissionState)(int.Parse(temp[i])));
				}
			
				readerMission.Close();
			}
		}
		catch (IOException e)
		{
			// Only IOException is caught here; a FormatException from int.Parse on a malformed
			// file escapes to Start.
			Debug.Log(e);
		}
	}

	/// <summary>
	/// The first map gets MissionState.Zero and the other 19 get Lock. These 20 entries are
	/// appended to Data without clearing it.
	/// </summary>
	private void CreateMissionTextFile(string filePath)
	{
		StreamWriter writerMission = File.CreateText(filePath);
		var mapNum = 20;
		writerMission.WriteLine(mapNum);
		writerMission.Write((int)MissionState.Zero);
		Singleton<UserData>.Instance.UserDataMission.Data.Add(MissionState.Zero);
		for (int i = 1; i < mapNum; i++)
		{
			writerMission.Write("@" + (int)MissionState.Lock);
			Singleton<UserData>.Instance.UserDataMission.Data.Add(MissionState.Lock);
		}
		writerMission.Close();
	}


	private void ReadItemData()
	{
		string file_path = Application.persistentDataPath + "/item.txt";
		try
		{
			if (!File.Exists(file_path))
			{
				StreamWriter writerItem = File.CreateText(file_path);
				var itemNums = 5;
				writerItem.WriteLine(itemNums);
				for(int i = 0; i < itemNums; i++)
				{
					writerItem.Write(5 + "@");
					// The default is 5 of each of the 5 items, so quantityOfItem must have at
					// least 5 slots.
					Singleton<UserData>.Instance.UserItemData.quantityOfItem[i] = 5;
				}
				writerItem.Close();
			}
			else
			{
				StreamReader reader = File.OpenText(file_path);
				int size = int.Parse(reader.ReadLine());
				string str = reader.ReadLine();
				string[] temp = new string[size];
				temp = str.Split(new char[] { '@' }, size + 1);
				for (int i = 0; i < size; i++)
				{
					Singleton<UserData>.Instance.UserItemData.quantityOfItem[i] = int.Parse(temp[i]);
				}
				reader.Close();
			}
		}
		catch (IOException e)
		{
			Debug.Log(e);
		}
	}

	// Ghi mission dang txt
	public void WriteMissionData()
	{
		// Always writes 20 values, each followed by '@', so Data must hold at least 20 entries.
		string file_path = Application.persistentDataPath + "/mission.txt";
		StreamWriter writerMission = File.CreateText(file_path);
		writerMission.WriteLine(20);
		for (int i = 0; i < 20; i++)
		{
			writerMission.Write((int)Singleton<UserData>.Instance.UserDataMission.Data[i] + "@");
		}
		writerMission.Close();
	}

	public void WriteItemData()
	{
		string file_path = Application.persistentDataPath + "/item.txt";
		StreamWriter writerItem = File.CreateText(file_path);
		writerItem.WriteLine(5);
		for (int i = 0; i < 5; i++)
		{
			writerItem.Write(Singleton<UserData>.Instance.UserItemData.quantityOfItem[i] + "@");
		}
		writerItem.Close();
	}

	public void ReadConfigData()
	{
		var readData = PlayerPrefs.GetString("config");
		// With no saved config, Music and Sound are turned on and saved at once. Otherwise the
		// saved JSON overwrites the fields and AllConfigChange applies them.
		if (readData == string.Empty)
		{
			Singleton<Config>.Instance.Music = true;
			Singleton<Config>.Instance.Sound = true;
			var json = JsonUtility.ToJson(Singleton<Config>.Instance);
			PlayerPrefs.SetString("config", json);
		}
		else
		{
			JsonUtility.FromJsonOverwrite(readData, Singleton<Config>.Instance);
			Singleton<Config>.Instance.AllConfigChange();
		}
	}

	public void WriteConfigData()
	{
		var json = JsonUtility.ToJson(Singleton<Config>.Instance);
		PlayerPrefs.SetString("config", json);
	}

	public void ReadUserData()
	{
		var readData = PlayerPrefs.GetString("user_data");
		if (readData == string.Empty)
		{
			// On first run this sets the starting gem amount and pTowerData[0], then saves the
			// result at once.
			Singleton<UserData>.Instance.gem = 36363636;
			Singleton<UserData>.Instance.pTowerData[0] = true;
			var json = JsonUtility.ToJson(Singleton<UserData>.Instance);
			PlayerPrefs.SetString("user_data", json);
		}
		else
		{
			JsonUtility.FromJsonOverwrite(readData, Singleton<UserData>.Instance);
		}
	}

	public void WriteUserData()
	{
		var json = JsonUtility.ToJson(Singleton<UserData>.Instance);
		PlayerPrefs.SetString("user_data", json);
	}

	void OnApplicationQuit()
	{
		WriteConfigData();
	}
}
