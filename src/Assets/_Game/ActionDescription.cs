/*
 * A single description panel that shows either a plain title or a tower's name, description and
 * stats. Awake stores the instance in the static Instance, so the last one to wake is the one
 * other code reaches.
 */
using UnityEngine;
using UnityEngine.UI;
using Unit.Tower;

namespace Gameplay
{
	public class ActionDescription : MonoBehaviour
	{
		public static ActionDescription Instance;

		public RectTransform myRectTransform;
		public GameObject towerStat;
		public Text title;
		public Text body;
		public Text damage;
		public Text range;
		public Text reload;
		public Text duration;

		void Awake()
		{
			Instance = this;
		}

		public void ShowTitle(string text)
		{
			gameObject.SetActive(true);
			ChangeTitle(text);
			// ShowTitle empties the body and hides the stat block so a previous tower's text does
			// not linger.
			ChangeBody(string.Empty);
			towerStat.SetActive(false);
		}

		public void ChangeTitle(string text)
		{
			title.text = text;
		}

		public void ChangeBody(string text)
		{
			body.text = text;
		}

		public void ChangeStat(float damage, float range, float reload, float duration)
		{
			this.damage.text = damage.ToString();
			this.range.text = range.ToString();
			this.reload.text = reload.ToString();
			this.duration.text = duration.ToString();
			// The duration label shows only for a positive duration; ShowTower passes 0, so towers
			// never show it.
			this.duration.gameObject.SetActive(duration > 0f);
		}

		public void ShowTower(BaseTower tower)
		{
			gameObject.SetActive(true);
			ChangeTitle(tower.myName);
			ChangeBody(tower.description);
			towerStat.SetActive(true);
			ChangeStat(tower.damage, tower.rangeRadius, tower.reloadTime, 0f);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
