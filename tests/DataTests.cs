/*
 * Checks the data layer directly, without loading a scene. It covers how the CSV reader types its
 * cells and how the star counters add up the saved mission states. It also checks that loading a
 * map by id fills the shared GameData singleton and raises the mission-data event.
 */
using System.Collections.Generic;
using Gameplay;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		[Fact]
		public void CsvReaderGivesNumbersAsIntAndAnythingElseAsString()
		{
			List<Dictionary<string, object>> rows = CSVReader.Read("Data/Mission");
			Assert.Equal(20, rows.Count);
			Assert.IsType<int>(rows[0]["health"]);
			Assert.IsType<int>(rows[0]["lock_item"]);
			Assert.Equal("3-0-0", rows[0]["lock_tower"]);
			// Row 2 has an empty lock_item cell, and it comes back as an empty string rather than
			// an int.
			Assert.Equal(string.Empty, rows[2]["lock_item"]);
			Assert.Equal("Archer Tower", CSVReader.Read("Data/Tower0")[0]["name"]);
		}

		[Fact]
		public void StarCountsAddStarsOfPassedMissionsAndCountThreeStarOnes()
		{
			UserData user = new UserData();
			user.UserDataMission.Data.AddRange(new[] { MissionState.Zero, MissionState.ThreeStar, MissionState.TwoStar, MissionState.ThreeStar, MissionState.Lock });
			// The 8 is 3 + 2 + 3 from the two ThreeStar entries and the TwoStar one, with Zero and
			// Lock adding nothing; after the two changes below it becomes 1 + 2 + 3 = 6.
			Assert.Equal(8, user.GetStarCount());
			Assert.Equal(2, user.GetThreeStarCount());
			user.SetMissionState(0, MissionState.OneStar);
			user.SetMissionState(1, MissionState.Zero);
			Assert.Equal(6, user.GetStarCount());
			Assert.Equal(1, user.GetThreeStarCount());
		}

		[Fact]
		public void ReadMapByIdFillsGameDataFromTheDataFilesAndSaysSo()
		{
			int done = 0;
			ApplicationEvent.ReadData.ReadMissionDataDone.AddListener(() => done++);
			Data.ReadMapData.ReadMapByID(1);
			// Map 0 is read last, so every value checked below belongs to map 0; done is raised
			// once per read, hence 2.
			Data.ReadMapData.ReadMapByID(0);
			GameData data = Singleton<GameData>.Instance;

			Assert.Equal(2, done);
			Assert.Equal(20, data.TotalHealth);
			Assert.Equal(300, data.Gold);
			Assert.Equal(18, data.rate3Star);
			Assert.Equal(15000, data.TimeAutoNextWave - data.TimeShowButtonNextWave);
			Assert.True(data.itemLock[1]);
			Assert.False(data.itemLock[0]);
			Assert.True(data.CheckTowerLock(3, 0, 0));
			Assert.False(data.CheckTowerLock(3, 3, 1));
			Assert.Equal(3, data.TotalWave);
			Assert.Equal(5, data.GetListEnemyStartInfoByWave(0).Count);
			EnemyStartInfo last = data.GetListEnemyStartInfoByWave(2)[7];
			Assert.Equal(1, last.id);
			Assert.Equal(10500, last.time);
		}
	}
}
