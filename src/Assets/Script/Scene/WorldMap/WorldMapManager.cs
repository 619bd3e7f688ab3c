/*
 * Runs the world-map scene. On start it logs the screen, opens the cloud transition and shows the
 * thank popup if the config asks for it. Leaving for the main menu or a mission stops the music,
 * closes the clouds, waits two seconds and then loads the target scene asynchronously on the
 * slow-update segment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine.SceneManagement;

namespace WorldMap
{
	public class WorldMapManager : SingletonMonoBehaviour<WorldMapManager>
	{
		// Use this for initialization
		void Start()
		{
			GoogleAnalyticsV3.instance.LogScreen("world map");
			ChangeSceneEffect.Instance.OpenCloud();

            if (Config.Instance.NeedShowThank)
            {
                UIManager.Instance.ShowThank();
            }
        }

        public void LoadMainMenu()
		{
            Timing.RunCoroutine(LoadScene(Constant.SceneName.MainMenu), Segment.SlowUpdate);
		}

		public void LoadGameplay(int missionId)
		{
			// Writes the chosen mission and a wave of -1 into the shared game data before the
			// scene load starts.
			Gameplay.GameData.Instance.MapId = missionId;
			Gameplay.GameData.Instance.CurrentWave = -1;

			Timing.RunCoroutine(LoadScene(Constant.SceneName.Gameplay), Segment.SlowUpdate);
		}

        IEnumerator<float> LoadScene(string scene)
        {
            ApplicationEvent.BackgroundMusic.Stop.Invoke();
            ChangeSceneEffect.Instance.CloseCloud();
            

            // The two-second wait lets the cloud-closing effect play before the scene switch
            // begins.
            yield return Timing.WaitForSeconds(2f);

            SceneManager.LoadSceneAsync(scene);
        }
	}
}
