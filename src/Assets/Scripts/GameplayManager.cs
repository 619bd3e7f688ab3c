/*
 * Runs a mission. Start loads the map prefab, and ReadMissionDataDone fills the UI and resets
 * GameData. StartWave reads the current wave's schedule from GameData and starts one delayed spawn
 * coroutine per entry. When the last entry of a non-final wave spawns, the start button appears
 * after TimeShowButtonNextWave. The button counts down an early-gold bonus and starts the next
 * wave automatically when the countdown ends. The last entry of the final wave sets a flag, and
 * Update then declares victory once no enemies are active. Coroutines tagged "IESpawnEnemy" and
 * "IEStartWave" are killed by tag to cancel pending spawns and auto-starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using MovementEffects;
using System.Collections.Generic;

using Gameplay.Spawners;
using Gameplay.Map;
using Unit.Tower;
using Unit.Enemy;
using Unit.Bullet;
using Unit.Explosion;
using Unit.Item;


using Data;

namespace Gameplay
{
	public class GameplayManager : SingletonMonoBehaviour<GameplayManager>
	{
		public MoreItemPopupController moreItem;

		private int starRate;

		public int gemEarned;

		/// <summary>
		/// Lets StartWave act once per wave, whether it is called by the button or by the
		/// auto-start coroutine.
		/// </summary>
		private bool isReadyToStartWave = true;

		/// <summary>
		/// Set only when the last enemy of the final wave has spawned. Without it, an active count
		/// of zero between spawns would end the mission as a win.
		/// </summary>
		private bool isLastEnemyActived;

		public int earlyGoldBonus;

		private void Start()
		{
			GoogleAnalyticsV3.instance.LogScreen("gameplay");

			ApplicationEvent.ReadData.ReadMissionDataDone.AddListener(OnReadMissionDataDone);
			GameObject map = GetMap(Singleton<GameData>.Instance.MapId);
			map.transform.position = Vector3.zero;
			moreItem.Reload();
		}

		private GameObject GetMap(int id)
		{
			GameObject map = (GameObject)Instantiate(Resources.Load(Constant.PrefabPath.Map(id)));
			return map;
		}

		void OnReadMissionDataDone()
		{
			UIManagerSingleton<UIManager>.Instance.SetTextMissionName(Singleton<GameData>.Instance.MapId + 1);
			UIManagerSingleton<UIManager>.Instance.SetTextWaveStatus(Singleton<GameData>.Instance.CurrentWave + 1, Singleton<GameData>.Instance.TotalWave);
			UIManagerSingleton<UIManager>.Instance.SetHealthStatus(Singleton<GameData>.Instance.CurrentHealth, Singleton<GameData>.Instance.TotalHealth);
			UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);
			// The four UI calls above show GameData's current values. ResetMission then overwrites
			// health, the wave text and the crystal display with the reset values.
			Singleton<GameData>.Instance.ResetMission();
			SingletonMonoBehaviour<UnitParameterManager>.Instance.ReadMainTowerData();
		}

		void Update()
		{
			UpdateVictory();
		}

		void UpdateVictory()
		{
			// Victory requires the final spawn to have happened, no active enemies, and no earlier
			// end of game.
			if (isLastEnemyActived && Singleton<GameData>.Instance.NumberOfEnemyActive <= 0 && (!Singleton<GameData>.Instance.IsGameOver))
			{
				OnVictory();
				// Set after OnVictory so the next frame's check fails and victory fires once.
				Singleton<GameData>.Instance.IsGameOver = true;
			}
		}

		////Event from Enemy
		//Called when enemy across the Base
		public void OnEnemyCompletedMission()
		{
			// The setter clamps at 0, so the equality check below still holds if enemies keep
			// arriving.
			Singleton<GameData>.Instance.CurrentHealth--;
			UIManagerSingleton<UIManager>.Instance.SetHealthStatus(Singleton<GameData>.Instance.CurrentHealth);

			// IsGameOver keeps later arrivals from triggering a second defeat.
			if (Singleton<GameData>.Instance.CurrentHealth == 0 && (!Singleton<GameData>.Instance.IsGameOver))
			{
				OnDefeat();
				Singleton<GameData>.Instance.IsGameOver = true;
			}
			Handheld.Vibrate();
		}

		private void OnDefeat()
		{
			Debug.Log(Singleton<UserData>.Instance.IsX2Gem);
			if (Singleton<UserData>.Instance.IsX2Gem == true)
			{
				// Doubles the field itself. PushObjects sets it back to 0 on restart or next
				// mission.
				gemEarned *= 2;
			}
			// Freezes scaled time. PushObjects restores timeScale to 1.
			Time.timeScale = 0;

			Singleton<UserData>.Instance.Gem += gemEarned;
			UIManagerSingleton<UIManager>.Instance.ShowDefeatBoard();
			ApplicationEvent.BackgroundMusic.Stop.Invoke();
			ManagerAdsInGame.controls.ShowAdmobInterstitial();

			ApplicationEvent.GameServices.CountEnemy.Invoke();

			GoogleAnalyticsV3.instance.LogEvent("defeat category", "defeat", "mission " + (Singleton<GameData>.Instance.MapId + 1).ToString(), 0);
			InvokeShowAdmob();
		}

		private void OnVictory()
		{
			Debug.Log(Singleton<UserData>.Instance.IsX2Gem);
			if (Singleton<UserData>.Instance.IsX2Gem == true)
			{
				gemEarned *= 2;
			}
			Singleton<UserData>.Instance.Gem += gemEarned;

			//Set star rate
			if (Singleton<GameData>.Instance.CurrentHealth >= Singleton<GameData>.Instance.rate3Star)
			{
				starRate = 3;
			}
			else if (Singleton<GameData>.Instance.CurrentHealth >= Singleton<GameData>.Instance.rate2Star)
			{
				starRate = 2;
			}
			else
			{
				starRate = 1;
			}

			//Save mission's star rate
			Singleton<UserData>.Instance.SetMissionState(Singleton<GameData>.Instance.MapId, (MissionState)starRate);

			//Check if has a new mission, unlock it
			if (Singleton<GameData>.Instance.MapId < 19 && Singleton<UserData>.Instance.UserDataMission.Data[(Singleton<GameData>.Instance.MapId + 1)] == MissionState.Lock)
			{
				Singleton<UserData>.Instance.SetMissionState(Singleton<GameData>.Instance.MapId + 1, MissionState.Zero);
			}
			// Persists the star rate and any unlock written just above.
			SingletonMonoBehaviour<UserDataManager>.Instance.WriteMissionData();

			UIManagerSingleton<UIManager>.Instance.ShowVictoryBoard(starRate);
			ApplicationEvent.BackgroundMusic.Stop.Invoke();

			GoogleAnalyticsV3.instance.LogEvent("win category", "win", "mission " + (Singleton<GameData>.Instance.MapId + 1).ToString(), starRate);

			if (starRate == 3)
			{
				ApplicationEvent.GameServices.GetThreeStar.Invoke();
			}
			ApplicationEvent.GameServices.GetStar.Invoke();

			//Save Count Enemy
			ApplicationEvent.GameServices.CountEnemy.Invoke();

			InvokeShowAdmob();
		}

		private void ShowAdmob()
		{
			Debug.Log("show ads");
			ManagerAdsInGame.controls.ShowAdmobInterstitial();
		}

		private void InvokeShowAdmob()
		{
			ShowAdmob();
		}

		//Call by button Start Wave
		public void StartWave()
		{
			if (isReadyToStartWave == true)
			{
				MapController.Instance.TurnDirector(false);

				// The first call moves CurrentWave from -1 to 0. The UI shows the 1-based number.
				int temp = ++Singleton<GameData>.Instance.CurrentWave;
				UIManagerSingleton<UIManager>.Instance.SetTextWaveStatus(temp + 1);
				//Set Enemy for one wave
				List<EnemyStartInfo> list = Singleton<GameData>.Instance.GetListEnemyStartInfoByWave(Singleton<GameData>.Instance.CurrentWave);
				for (int i = 0; i < list.Count; i++)
				{
					var info = list[i];
					// The flag goes to the final list entry, not to the entry with the largest
					// time.
					bool isLastEnemyInWave = (i + 1 == list.Count) ? true : false;
					// Converts milliseconds to seconds. For example, 2500 becomes a 2.5 s delay.
					Timing.RunCoroutine(IESpawnEnemy(info.id, info.gate, info.time / 1000f, isLastEnemyInWave), Segment.Update, "IESpawnEnemy");
				}

				//Turn off the displaying of start wave button
				UIManagerSingleton<UIManager>.Instance.buttonStartWave.SetActive(false);
				isReadyToStartWave = false;
				//Stop counting gold
				CancelInvoke("DecreaseGoldBonus");
				Timing.KillCoroutines("IEStartWave");
			}
		}

		private IEnumerator<float> IESpawnEnemy(int id, int gate, float delayTime, bool isLastEnemyInWave)
		{
			yield return Timing.WaitForSeconds(delayTime);

			EnemyController enemy = SingletonMonoBehaviour<EnemySpawner>.Instance.GetEnemy(id);
			enemy.Init(gate);
			//Check is last enemy
			if (isLastEnemyInWave)
			{
				//Last wave
				if (Singleton<GameData>.Instance.CurrentWave == Singleton<GameData>.Instance.TotalWave - 1)
				{
					OnLastEnemyInMission();
				}
				else
				{
					OnLastEnemyInWave();
				}
			}
		}

		private IEnumerator<float> IEStartWave(float delayTime)
		{
			yield return Timing.WaitForSeconds(delayTime);

			StartWave();
		}

		private void ShowButtonStartWave()
		{
			UIManagerSingleton<UIManager>.Instance.buttonStartWave.SetActive(true);

			//Start counting gold button start wave
			float timeWavingInSecond = (Singleton<GameData>.Instance.TimeAutoNextWave - Singleton<GameData>.Instance.TimeShowButtonNextWave) / 1000f;
			earlyGoldBonus = (int)timeWavingInSecond;
			InvokeRepeating("DecreaseGoldBonus", 1f, 1f);

			//Auto run next wave
			Timing.RunCoroutine(IEStartWave(timeWavingInSecond), Segment.Update, "IEStartWave");

			// Set last so that StartWave is accepted again.
			isReadyToStartWave = true;
		}

		private IEnumerator<float> IEShowButtonStartWave(float delayTime)
		{
			yield return Timing.WaitForSeconds(delayTime);
			ShowButtonStartWave();
		}

		public void OnLastEnemyInWave()
		{
			// Uses the "IESpawnEnemy" tag so RestartMission also cancels a pending button show.
			Timing.RunCoroutine(IEShowButtonStartWave(Singleton<GameData>.Instance.TimeShowButtonNextWave / 1000f), Segment.Update, "IESpawnEnemy");
		}

		private void OnLastEnemyInMission()
		{
			isLastEnemyActived = true;
		}

		private void DecreaseGoldBonus()
		{
			// The bonus stops at 0 and never goes negative.
			if (earlyGoldBonus > 0)
			{
				--earlyGoldBonus;
			}
		}

		private bool HandleChangeGoldMessage(BaseMessage msg)
		{
			// Adds the message's amount, which the Gold setter floors at 0, then refreshes the
			// crystal display.
			ChangeGoldMessage message = msg as ChangeGoldMessage;

			Singleton<GameData>.Instance.Gold += message.gold;
			Debug.Log(message.gold);

			UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);

			return true;
		}

		//Called when player press Play Again Button
		public void RestartMission()
		{
			//Remove enemy
			Timing.KillCoroutines("IESpawnEnemy");
			// Together with the kill above, cancels all pending spawns, button shows and
			// auto-starts.
			Timing.KillCoroutines("IEStartWave");

			isReadyToStartWave = true;
			isLastEnemyActived = false;
			UIManagerSingleton<UIManager>.Instance.Reset();

			Timing.RunCoroutine(PushObjects(), Segment.SlowUpdate);
			// OpenCloud runs PushObjects again and waits for it before opening the cloud.
			Timing.RunCoroutine(OpenCloud(), Segment.SlowUpdate);

			ApplicationEvent.BackgroundMusic.Play.Invoke();

			ApplicationEvent.RestartMission.Invoke();

		}

		//Called when player press NextMission Button
		public void NextMission()
		{

			// Clears the schedule before ReadMapByID refills it. MapId is advanced first so the
			// new map and data are loaded for the next id.
			Singleton<GameData>.Instance.ClearListEnemy();
			isLastEnemyActived = false;
			Singleton<GameData>.Instance.MapId++;
			Timing.RunCoroutine(HandleNewMap(), Segment.SlowUpdate);
			ReadMapData.ReadMapByID(Singleton<GameData>.Instance.MapId);

			isReadyToStartWave = true;
			isLastEnemyActived = false;
			UIManagerSingleton<UIManager>.Instance.Reset();

			Timing.RunCoroutine(PushObjects(), Segment.SlowUpdate);
			Timing.RunCoroutine(OpenCloud(), Segment.SlowUpdate);

			ApplicationEvent.BackgroundMusic.Play.Invoke();
		}

		private IEnumerator<float> PushObjects()
		{
			// Returns every live tower, enemy, bullet, explosion and item to its spawner. It then
			// clears the per-mission counters, restores time and resets GameData.
			TowerPointController[] tpc = GameObject.FindObjectsOfType<TowerPointController>();
			Timing.KillCoroutines("tpc");

			for (int i = 0; i < tpc.Length; i++)
			{
				// Only towers that exist and are active and enabled are pushed, and only their
				// points are reset.
				if (tpc[i].tower)
				{
					if (tpc[i].tower.isActiveAndEnabled == true)
					{
						SingletonMonoBehaviour<TowerSpawner>.Instance.PushTower(tpc[i].tower);
						tpc[i].Reset2();
					}
				}
			}

			EnemyController[] enemy = GameObject.FindObjectsOfType<EnemyController>();
			for (int i = 0; i < enemy.Length; i++)
			{
				SingletonMonoBehaviour<EnemySpawner>.Instance.PushEnemy(enemy[i]);
			}

			BaseBullet[] bullet = GameObject.FindObjectsOfType<BaseBullet>();
			for (int i = 0; i < bullet.Length; i++)
			{
				SingletonMonoBehaviour<BulletSpawner>.Instance.PushBullet(bullet[i]);
			}

			BaseExplosion[] explode = GameObject.FindObjectsOfType<BaseExplosion>();
			for (int i = 0; i < explode.Length; i++)
			{
				explode[i].Reset2();
				SingletonMonoBehaviour<ExplosionSpawner>.Instance.PushExplosion(explode[i]);
			}

			BaseItem[] item = GameObject.FindObjectsOfType<BaseItem>();
			for (int i = 0; i < item.Length; i++)
			{
				item[i].Reset();
				SingletonMonoBehaviour<ItemSpawner>.Instance.PushItem(item[i]);
			}

			moreItem.Reload();

			gemEarned = 0;
			earlyGoldBonus = 0;

			Time.timeScale = 1;
			Singleton<GameData>.Instance.ResetMission();

			yield return 0.0f;
		}

		private IEnumerator<float> HandleNewMap()
		{
			// Replaces the object tagged "map" with a fresh map prefab for the current MapId,
			// parented under this manager.
			GameObject oldMap = GameObject.FindGameObjectWithTag("map");
			Destroy(oldMap);

			GameObject temp = GetMap(Singleton<GameData>.Instance.MapId);

			temp.transform.parent = transform;
			temp.transform.position = Vector3.zero;

			yield return 0.0f;
		}

		private IEnumerator<float> OpenCloud()
		{
			// Activates the given tower, waits for a fresh cleanup, opens the cloud, and after 1 s
			// turns the directors back on (StartWave turns them off).
			MapController.Instance.ActiveGivenTower();
			yield return Timing.WaitUntilDone(PushObjects(), false);
			SingletonMonoBehaviour<ChangeSceneEffect>.Instance.OpenCloud();
			yield return Timing.WaitForSeconds(1f);
			MapController.Instance.TurnDirector(true);
		}

		public void LoadWorldMap()
		{
			SceneManager.LoadScene(Constant.SceneName.WorldMap);
		}
	}
}
