/*
 * Applies every purchased level of the four upgrade lines to the unit parameters. It runs only
 * while the manager's read flag is unset, then sets the flag so later starts skip it.
 * HandleUpgrade maps an upgrade's parameter name to the matching increase call.
 */
using UnityEngine;

public class ReadUpgrade : MonoBehaviour 
{
	void Start()
	{
		if(!UnitParameterManager.Instance.readUpgradeData)
		{
			for(int i = 0; i < 4; i++)
			{
				int level = UserData.Instance.GetLevelOfUpgrade(i);
				
				// Levels are cumulative: level 3 applies upgrades 0, 1 and 2 of line i.
				for(int j = 0; j < level; j++)
				{
					HandleUpgrade (Parameter.UpgradeParameter.Instance.GetUpgrade (i, j));
				}
			}
			UnitParameterManager.Instance.readUpgradeData = true;
		}
	}

	public static void HandleUpgrade(Parameter.Upgrade upgrade)
	{
		// Ids above 3 are ignored, and unknown parameter names match no case, so they have no
		// effect.
		if(upgrade.id > 3)
			return;
		switch(upgrade.param)
		{
		case "damage":
			UnitParameterManager.Instance.IncreaseDamage(upgrade.id, upgrade.percent);
			break;
		case "range":
			UnitParameterManager.Instance.IncreaseRange(upgrade.id, upgrade.percent);
			break;
		case "stun_time":
			UnitParameterManager.Instance.IncreaseStunTime(upgrade.id, upgrade.percent);
			break;
		case "speed":
			UnitParameterManager.Instance.IncreaseAttackSpeed(upgrade.id, upgrade.percent);
			break;
		case "aoe":
			UnitParameterManager.Instance.IncreaseAOE(upgrade.id, upgrade.percent);
			break;
		}
	}
}
