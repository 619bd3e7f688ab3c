/*
 * Seeds the UserData singleton at startup from inspector settings for mission states, gems and
 * primary towers. Keys then trigger reading or writing user data, adding gems, or wiping
 * PlayerPrefs during play for testing.
 */
using UnityEngine;

public class TestConfig : MonoBehaviour
{
    public int numberOfMission;
    public int missionPass;
    public bool isCheatGem;
    public bool unlockAllMap;
    public bool unlockAllPrimaryTower;
    public int gem;

    // Start is called before the first frame update
    void Start()
    {
        // With unlockAllMap off and missionPass 3, missions 0 to 2 get ThreeStar, mission 3 gets
        // Zero, and missions 4 onward are left untouched.
        for (int i = 0; i < numberOfMission; i++) {
            if(unlockAllMap) {
                Singleton<UserData>.Instance.SetMissionState(i, MissionState.Zero);
            } else {
                if(i < missionPass) {
                    Singleton<UserData>.Instance.SetMissionState(i, MissionState.ThreeStar);
                } else if(i == missionPass) {
                    Singleton<UserData>.Instance.SetMissionState(i, MissionState.Zero);
                }
            }
            
        }

        if(isCheatGem) {
            Singleton<UserData>.Instance.gem = gem;
        }

        if(unlockAllPrimaryTower) {
            // The loop length comes from the pTowerData array in UserData, not from any setting on
            // this component.
            for(int i = 0; i < Singleton<UserData>.Instance.pTowerData.Length; i++) {
                Singleton<UserData>.Instance.pTowerData[i] = true;
            }
        }
  
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R)){
            SingletonMonoBehaviour<UserDataManager>.Instance.ReadUserData();
        }

        if (Input.GetKeyDown(KeyCode.W)) {
            SingletonMonoBehaviour<UserDataManager>.Instance.WriteUserData();
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            // Each Space press adds 100 gems to the in-memory value only; nothing is written until
            // W is pressed.
            Singleton<UserData>.Instance.gem += 100;
        }

        if(Input.GetKeyDown(KeyCode.X)) {
            // Clears every PlayerPrefs key; the in-memory UserData values stay as they are.
            PlayerPrefs.DeleteAll();
        }
    }
}
