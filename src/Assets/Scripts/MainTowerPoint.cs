/*
 * Handles clicks on a main tower point, and ignores them while isBuild is set. An empty point
 * opens the main-tower option menu. A built tower shows its options and a range marker scaled by
 * its rangeRadius and placed on this point.
 */
using UnityEngine;
using Gameplay.Map;

public class MainTowerPoint : TowerPointController {

	public override void OnMouseClick()
	{
		if(!isBuild)
		{
			if(!tower)
			{
				TowerOption.instance.gameObject.SetActive(true);
				TowerOption.instance.CallMainTowerOption(this);
			}
			else
			{
				TowerOption.instance.tpc = this;
				TowerOption.instance.gameObject.SetActive(true);
				((MainTower)tower).ShowOption(TowerOption.instance);
				range.transform.localScale = baseScale * tower.rangeRadius;
				range.transform.position = transform.position;
				range.SetActive(true);
			}
		}

	}
}
