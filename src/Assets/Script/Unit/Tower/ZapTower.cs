/*
 * Continuous-beam tower that deals damage scaled by frame time while a target is held. A first
 * attack plays the attack animation, places the beam ends and starts SetTempPoint repeating every
 * lightingSpeed seconds to re-jitter the middle vertices. Once attacking is set by OnAttack, each
 * frame moves the end vertex and impact effect onto the target. StopAttack turns the beam and both
 * effects off; losing the target cancels the repeats and plays the stop animation.
 */
using UnityEngine;

public class ZapTower : LightingTower
{
	public GameObject explode1;
	public GameObject explode2;
	public int numOfVertex;
	public float lightingSpeed;

	// Use this for initialization
	void Start ()
	{
		myLighting.sortingLayerName = "bullet";
		myLighting.SetVertexCount(numOfVertex);
		myLighting.enabled = false;
	}
	
	void OnAttack()
	{
		if(currentTarget)
		{
			myLighting.enabled = true;
			attacking = true;
			explode1.SetActive(true);
			explode2.transform.position = currentTarget.effectPoint.position;
			explode2.SetActive(true);
			audioSource.Play();
		}
	}

	void StopAttack()
	{
		attacking = false;
		myLighting.enabled = false;
		explode1.SetActive(false);
		explode2.SetActive(false);
	}

	void Update()
	{
		if(canAttack && !isDisable)
		{
			if(!currentTarget || currentTarget.animationState == Unit.Enemy.EnemyController.AnimationState.Die || !currentTarget.isActiveAndEnabled)
				FindTarget();
			if(currentTarget)
			{
				Attack();
				if(attacking)
				{
					myLighting.SetPosition(numOfVertex - 1, currentTarget.effectPoint.position);
					explode2.transform.position = currentTarget.effectPoint.position;
				}
			}
			if(attacking && !currentTarget)
			{
				// The target was lost mid-beam, so the repeating jitter is cancelled and the stop
				// animation is played.
				CancelInvoke();
				myAnimator.Play("stop");
			}
		}
	}

	public override void Attack ()
	{
		// attacking becomes true only in OnAttack, so until then this branch sets up the beam
		// instead of dealing damage.
		if(!attacking)
		{
			myAnimator.Play("attack");
			myLighting.SetPosition(0, firePoint.position);
			SetTempPoint();
			myLighting.SetPosition(numOfVertex - 1, currentTarget.effectPoint.position);
			InvokeRepeating("SetTempPoint", lightingSpeed, lightingSpeed);
		}
		else
		{
			// Damage is per second. For example, 20 damage at 50 frames per second gives 0.4
			// damage each frame.
			currentTarget.TakeDamage(damage * Time.deltaTime);
		}
	}

	void SetTempPoint()
	{
		if(currentTarget)
		{
			Vector3 dis = currentTarget.effectPoint.position - firePoint.position;
			// Same spacing as the thunder bolt: with 5 vertices over distance 8, the middle
			// vertices sit every 2 units, each rotated by a random angle that narrows toward the
			// target.
			float unit = dis.magnitude / (numOfVertex - 1);
			for(int i = 1; i < numOfVertex - 1; i++)
			{
				Vector3 temp = dis.normalized * i * unit;
				temp = Quaternion.AngleAxis(Random.Range(-(30 - i * 4), (30 - i * 4)), Vector3.back) * temp;
				myLighting.SetPosition(i, firePoint.position + temp);
			}
		}
	}
}
