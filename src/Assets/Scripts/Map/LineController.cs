/*
 * Holds the ordered node objects of one enemy path, whose positions MapController copies into
 * GameData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Map
{
	public class LineController : MonoBehaviour
	{
		public List<GameObject> listNode = new List<GameObject>();
	}
}
