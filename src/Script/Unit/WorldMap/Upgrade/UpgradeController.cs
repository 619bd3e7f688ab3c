/*
 * Upgrade popup over a grid of item buttons: four upgrade ids by items.Length / 4 levels, and Show
 * redraws every button's cost and state. Picking an item arrives as an ItemUpgradeMessage, which
 * stores the id and level, moves the marker and fills in the name and description. Buy then
 * rechecks the state and gems, charges the cost and raises the stored level. It also fires the
 * matching game-services event and redraws the grid.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldMap
{
	public class UpgradeController : BasePopup
	{
		public ButtonItem[] items;
		public Transform select;
		public Text textName;
		public Text textDescription;

		int id;
		int level;

		void Awake()
		{
			MessagingSystem.Instance.AttachListener(typeof(ItemUpgradeMessage), HandleItemUpgrade);
		}

		public override void Show()
		{
			base.Show();
			InitItems();
		}

		void InitItems()
		{
			int levels = items.Length / 4;
			for (int i = 0; i < items.Length; i++)
			{
				Parameter.Upgrade upgrade = Parameter.UpgradeParameter.Instance.GetUpgrade(i / levels, i % levels);
				items[i].Init(i / levels, i % levels, upgrade.cost, GetState(i / levels, i % levels));
			}
		}

		/// <summary>
		/// With a stored level of 1, for example, level 0 is Done, level 1 is Unlock once its
		/// required mission is passed and Lock before that, and level 2 is Lock.
		/// </summary>
		ButtonItemState GetState(int id, int level)
		{
			int current = UserData.Instance.GetLevelOfUpgrade(id);
			if (level < current)
			{
				return ButtonItemState.Done;
			}
			if (level == current && IsMissionPassed(Parameter.UpgradeParameter.Instance.GetUpgrade(id, level).mission))
			{
				return ButtonItemState.Unlock;
			}
			return ButtonItemState.Lock;
		}

		bool IsMissionPassed(int mission)
		{
			// Passed means at least one star; Lock (-1) and UNLOCKED (0) both fail.
			return UserData.Instance.UserDataMission.Data[mission] > MissionState.UNLOCKED;
		}

		bool HandleItemUpgrade(BaseMessage msg)
		{
			ItemUpgradeMessage message = msg as ItemUpgradeMessage;
			id = message.id;
			level = message.level;
			select.position = message.position;
			Parameter.Upgrade upgrade = Parameter.UpgradeParameter.Instance.GetUpgrade(id, level);
			textName.text = upgrade.name;
			textDescription.text = upgrade.desc;
			return true;
		}

		public void OnClickBuy()
		{
			Parameter.Upgrade upgrade = Parameter.UpgradeParameter.Instance.GetUpgrade(id, level);
			// id and level stay 0 until an item is picked, so Buy before any pick targets level 0
			// of upgrade 0.
			if (GetState(id, level) != ButtonItemState.Unlock || UserData.Instance.Gem < upgrade.cost)
			{
				return;
			}
			UserData.Instance.Gem -= upgrade.cost;
			UserData.Instance.SetLevelOfUpgrade(id, level + 1);
			// The bought upgrade is applied through ReadUpgrade only while the parameter manager's
			// readUpgradeData flag is set.
			if (UnitParameterManager.Instance.readUpgradeData)
			{
				ReadUpgrade.HandleUpgrade(upgrade);
			}
			switch (id)
			{
			case 0:
				ApplicationEvent.GameServices.UpgradeArcher.Invoke();
				break;
			case 1:
				ApplicationEvent.GameServices.UpgradeLiquid.Invoke();
				break;
			case 2:
				ApplicationEvent.GameServices.UpgradeLight.Invoke();
				break;
			case 3:
				ApplicationEvent.GameServices.UpgradeBomb.Invoke();
				break;
			}
			UISoundManager.Instance.PlaySFXUIConfirm();
			InitItems();
		}
	}
}
