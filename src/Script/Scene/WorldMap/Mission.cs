/*
 * Sets each mission button from the saved mission states and moves the flag onto an unlocked
 * mission. Any click on one of the first 14 buttons makes every button non-interactive.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace WorldMap
{
public class Mission : MonoBehaviour 
{
		public GameObject flag;
	public List<MissionState> listMissionState = new List<MissionState>();
	public List<ButtonMissionController> listMissionButton = new List<ButtonMissionController>();

	// Use this for initialization
	void Start () 
	{
		// Pairs state i with button i, so the saved list needs at least as many entries as there
		// are buttons.
		listMissionState = UserData.Instance.UserDataMission.Data;

		for(int i = 0; i < listMissionButton.Count; i++)
		{
			listMissionButton[i].Init(listMissionState[i]);

			// If several missions are UNLOCKED, the flag ends up on the last one.
			if(listMissionState[i] == MissionState.UNLOCKED)
			{
					flag.transform.position = listMissionButton[i].transform.position;
					flag.SetActive(true);
			}

			// Only the first 14 buttons get the lock-all listener, matching the 14 missions that
			// load gameplay.
			if(i < 14)
				listMissionButton[i].GetComponent<Button>().onClick.AddListener(OnClickButtonMission);
		}
	}

	public void OnClickButtonMission()
	{
		for(int i = 0; i < listMissionButton.Count; i++)
		{
			listMissionButton[i].GetComponent<Button>().interactable = false;
		}
	}
	
}
}
