/*
 * An arrow that, on hitting its own target, deals the ArcherTower's damage and applies the tower's
 * slow before returning to the pool.
 */
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;

namespace Unit.Bullet
{
	public class SlowArrow : Arrow
	{
        #region Property
		public SlowStatus mySlowStatus;
        #endregion

        #region Field

        #endregion

        #region Method
        void OnTriggerEnter2D(Collider2D other)
		{
			if (target == null)
				return;

			if (other.tag == "enemy" && other.gameObject.GetInstanceID() == target.gameObject.GetInstanceID())
			{
				target.TakeDamage(myTower.damage);
				CancelInvoke();
				collide = true;
				bool needsNewSlow = true;
				// Any existing slow status prevents a new one from being added. A higher tower
				// slowScale replaces the existing slow, an equal one rewinds it, and a lower one
				// leaves it. For example, 0.5 against an existing 0.3 replaces it, and 0.3 against
				// 0.3 rewinds it.
				for (int i = 0; i < target.status.Count; i++)
				{
					if (target.status[i].tag == "slow")
					{
						needsNewSlow = false;
						SlowStatus s = (SlowStatus)target.status[i];
						if (((ArcherTower)myTower).slowScale > s.slowScale)
						{
							s.Expire();
							SlowStatus s2 = (SlowStatus)StatusSpawner.Instance.GetStatus(mySlowStatus.id);
							s2.timeOfEffect = ((ArcherTower)myTower).slowTime;
							s2.slowScale = ((ArcherTower)myTower).slowScale;
							s2.myHost = target;
							s2.Init();
						}
						else if (((ArcherTower)myTower).slowScale == s.slowScale)
						{
							s.Rewind();
						}
					}
				}

				if (needsNewSlow)
				{
					SlowStatus s = (SlowStatus)StatusSpawner.Instance.GetStatus(mySlowStatus.id);
					s.timeOfEffect = ((ArcherTower)myTower).slowTime;
					s.slowScale = ((ArcherTower)myTower).slowScale;
					s.myHost = target;
					s.Init();
				}

				BulletSpawner.Instance.PushBullet(this);
			}
		}
        #endregion
    }
}
