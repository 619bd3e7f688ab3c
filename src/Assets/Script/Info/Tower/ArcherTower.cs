/*
 * An archer tower that makes its archers shoot in sequence, picking the downward or upward fire
 * animation by whether the target is at or below the tower's height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Unit.Tower;
using MovementEffects;

namespace Unit.Tower
{
	public class ArcherTower : BaseTower 
	{
		public float slowTime;
		public float slowScale;
		public Archer[] myArcher;

		public override void Attack()
		{
			if (currentTarget.transform.position.y <= transform.position.y)
				Timing.RunCoroutine (CallArcherFireDown ());
			else
				Timing.RunCoroutine (CallArcherFireUp ());
		}

		/// <summary>
		/// Triggers each archer 0.1 s after the previous one, so three archers fire at 0, 0.1 and
		/// 0.2 s.
		/// </summary>
		IEnumerator<float> CallArcherFireDown()
		{
			for (int i = 0; i < myArcher.Length; i++) {
				myArcher [i].myAnimator.SetTrigger ("fire down");
				yield return Timing.WaitForSeconds (0.1f);
			}
		}

		IEnumerator<float> CallArcherFireUp()
		{
			for (int i = 0; i < myArcher.Length; i++) {
				myArcher [i].myAnimator.SetTrigger ("fire up");
				yield return Timing.WaitForSeconds (0.1f);
			}
		}
	}
}
