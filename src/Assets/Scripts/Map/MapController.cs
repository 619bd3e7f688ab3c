/*
 * On Start, copies every line's node positions into GameData in ListLine order, activates the
 * map's given tower, and publishes itself as the static Instance. Directors are switched on and
 * off as a group by GameplayManager.
 */
using System.Collections.Generic;
using UnityEngine;

using Unit.Tower;

namespace Gameplay.Map
{
    public class MapController : MonoBehaviour
    {
        public Director[] listDirector;
        public static MapController Instance;

        //List line
        public List<LineController> ListLine = new List<LineController>();

        //Given Tower
        public BaseTower givenTower;
        public TowerPointController givenPoint;

        private void Start()
        {
            //Add list line to GameData
            SetLineToGameData();
            ActiveGivenTower();
            // Assigned only at the end of Start.
            Instance = this;
        }

        private void SetLineToGameData()
        {
            int numberOfLine = ListLine.Count;
            Singleton<GameData>.Instance.NumberOfLine = numberOfLine;
            for (int i = 0; i < numberOfLine; i++)
            {
                List<Vector3> listPoint = new List<Vector3>();
                for (int j = 0; j < ListLine[i].listNode.Count; j++)
                {
                    listPoint.Add(ListLine[i].listNode[j].transform.position);
                }
                // Inserts at i, so GetLinePoint(i) returns the line at ListLine[i]. Any entries
                // already stored are shifted up.
                Singleton<GameData>.Instance.InsertLinePoint(i, listPoint);
            }
        }

        public void TurnDirector(bool state)
        {
            for (int i = 0; i < listDirector.Length; i++) listDirector[i].gameObject.SetActive(state);
        }

        //Active given tower
        public void ActiveGivenTower()
        {
            // Does nothing when the map has no given tower. Otherwise givenPoint has to be set.
            if (givenTower != null)
            {
                givenTower.gameObject.SetActive(true);
                givenTower.canAttack = true;
                givenTower.Init();
                // Linking the tower to its point lets PushObjects find and return it.
                givenPoint.tower = givenTower;
            }
        }
    }
}
