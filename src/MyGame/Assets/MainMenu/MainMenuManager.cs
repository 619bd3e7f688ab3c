/*
 * Sets up the main menu scene. Awake loads user and config data and sets the sleep timeout and
 * frame rate before any Start runs. Start opens the clouds and logs the screen, and LoadWorldMap
 * starts the asynchronous scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MainMenu
{
    public class MainMenuManager : SingletonMonoBehaviour<MainMenuManager>
    {
        void Awake()
        {
            SingletonMonoBehaviour<UserDataManager>.Instance.ReadUserData();
            SingletonMonoBehaviour<UserDataManager>.Instance.ReadConfigData();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;
        }

        public void Start()
        {

            GoogleAnalyticsV3.instance.StartSession();
            GoogleAnalyticsV3.instance.LogScreen("main menu");
            SingletonMonoBehaviour<ChangeSceneEffect>.Instance.OpenCloud();
            SingletonMonoBehaviour<UserDataManager>.Instance.ReadConfigData();
        }

        public void LoadWorldMap()
        {
            SceneManager.LoadSceneAsync(Constant.SceneName.WorldMap);
        }

    }
}
