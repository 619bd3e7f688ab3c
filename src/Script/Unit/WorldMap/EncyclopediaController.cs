/*
 * Popup type for the encyclopedia; all of its behavior is inherited from BasePopup.
 */
using UnityEngine;

namespace WorldMap
{
	public class EncyclopediaController : BasePopup
	{
	}
}
