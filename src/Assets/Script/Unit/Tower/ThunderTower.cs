/*
 * Tower that strikes its target with a lightning bolt drawn from one of three fire points, chosen
 * by the target's direction, and that can also fire a skill bullet. Update picks a new target when
 * the current one is missing, dying or inactive. It attacks when reloaded, and it casts the skill
 * when auto-cast is on and the cooldown has ended. The bolt coroutine grows a line renderer by one
 * jittered vertex every 0.02 seconds, then spawns an explosion and deals damage. The tower option
 * menu flips auto-cast through slot 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using Unit.Explosion;

public class ThunderTower : MainTower
{
	public Transform[] firePoints;
	public int numOfStep;
	public float skillDamage;
	public float skillCooldown;
	/// <summary>
	/// Auto-cast starts on in Init; canUseSkill is cleared on each cast and set again by
	/// ReadyToUseSkill after skillCooldown.
	/// </summary>
	bool autoCast;
	bool canUseSkill;
	public LineRenderer myLighting;
	public BaseExplosion myExplode;
	protected bool attacking;
	public ElipseBullet myBullet;

	void Start()
	{
		myLighting.sortingLayerName = "bullet";
	}

	public override void Attack()
	{
		// Atan2 gives the angle from -180 to 180 degrees. Below -90 uses fire point 0, from -90 to
		// 30 uses 1, from 30 to 150 uses 2, and 150 or more wraps back to 0. For example, a target
		// straight above (90) uses point 2.
		int index = 0;
		Vector3 dis = currentTarget.transform.position - transform.position;
		float angle = Mathf.Atan2(dis.y, dis.x) * Mathf.Rad2Deg;
		if(angle < -90)
			index = 0;
		else if(angle < 30)
			index = 1;
		else if(angle < 150)
			index = 2;
		else
			index = 0;
		Timing.RunCoroutine(CreateLighting(currentTarget, index));
	}

	void Update()
	{
		if(canAttack && !isDisable)
		{
			// A new target is searched for before the attack check, so a dead or disabled enemy is
			// never struck.
			if(!currentTarget || currentTarget.animationState == Unit.Enemy.EnemyController.AnimationState.Die || !currentTarget.isActiveAndEnabled)
				FindTarget();
			if(isReady && currentTarget)
			{
				Attack();
				isReady = false;
				// isReady stays false until ReadyToAttack runs after reloadTime seconds.
				Invoke("ReadyToAttack", reloadTime);
			}
			if(autoCast && canUseSkill && currentTarget)
			{
				UseSkill();
			}
		}
	}

	void UseSkill()
	{
		// The skill bullet carries skillDamage, replacing the normal damage that Init gave it.
		myBullet.damage = skillDamage;
		myBullet.Init();
		canUseSkill = false;
		Invoke("ReadyToUseSkill", skillCooldown);
	}

	void ReadyToUseSkill()
	{
		canUseSkill = true;
	}

	IEnumerator<float> CreateLighting(Unit.Enemy.EnemyController enemy, int i)
	{
		myLighting.enabled = true;
		myLighting.SetVertexCount(2);
		myLighting.SetPosition(0, firePoints[i].position);
		firePoints[i].gameObject.SetActive(true);
		Vector3 dis = enemy.effectPoint.position - firePoints[i].position;
		// Spacing between vertices along the bolt. With a distance of 6 and numOfStep 4, unit is
		// 2, so the middle vertices sit at 2 and 4 and the end vertex is on the target; numOfStep
		// is expected to be at least 2.
		float unit = dis.magnitude / (numOfStep - 1);
		for(int j = 1; j < numOfStep - 1; j++)
		{
			Vector3 temp = dis.normalized * j * unit;
			// Each middle vertex is rotated by a random angle that narrows toward the target: plus
			// or minus 26 degrees at j 1, plus or minus 10 at j 5.
			temp = Quaternion.AngleAxis(Random.Range(-(30 - j * 4), (30 - j * 4)), Vector3.back) * temp;
			myLighting.SetVertexCount(j + 1);
			myLighting.SetPosition(j, firePoints[i].position + temp);
			yield return Timing.WaitForSeconds(0.02f);
		}
		myLighting.SetVertexCount(numOfStep);
		myLighting.SetPosition(numOfStep - 1, enemy.effectPoint.position);
		BaseExplosion ex = ExplosionSpawner.Instance.GetExplosion(myExplode.id);
		ex.transform.position = enemy.effectPoint.position;
		ex.Init(0f, 1f);
		ex.gameObject.SetActive(true);
		ex.myAnimator.Play("explosion");
		// Damage lands only after the whole bolt is drawn, which takes (numOfStep - 2) times 0.02
		// seconds.
		enemy.TakeDamage(damage);
		// The finished bolt stays visible for 0.01 seconds before the line and fire point are
		// hidden.
		yield return Timing.WaitForSeconds(0.01f);
		myLighting.enabled = false;
		firePoints[i].gameObject.SetActive(false);
	}

	public override void Init ()
	{
		base.Init ();
		autoCast = true;
		canUseSkill = true;
		// This value holds only until the first skill cast overwrites it with skillDamage.
		myBullet.damage = damage;
		// Hides exactly three fire points, matching the indices 0 to 2 that Attack can choose.
		for(int i = 0; i < 3; i++)
			firePoints[i].gameObject.SetActive(false);
	}

	public override void ShowOption (TowerOption t)
	{
		base.ShowOption (t);
		t.actDes.ShowTitle("Select a mode to control this tower");
		// Slot 5 shows optionSprite[0] while auto-cast is on and activeOptionSprite[0] while it is
		// off.
		if(autoCast)
		{
			t.mainTowerFunction[5].OriginImage = optionSprite[0];
			t.mainTowerFunction[5].icon.sprite = optionSprite[0];
		}
		else
		{
			t.mainTowerFunction[5].OriginImage = activeOptionSprite[0];
			t.mainTowerFunction[5].icon.sprite = activeOptionSprite[0];
		}
		t.mainTowerFunction[5].gameObject.SetActive(true);
	}

	public override void OnSelectOption (int id)
	{
		TowerOption t = TowerOption.instance;
		// The description tells what the toggle will do next: with auto-cast on, it describes
		// turning it off.
		if(autoCast)
		{
			t.actDes.ShowTower(this);
			t.actDes.ChangeTitle("Deactive auto-discharging");
			t.actDes.ChangeBody("Stop this tower from auto-discharging. By doing this, you can store the power to use on emergency situation.");
			t.actDes.towerStat.SetActive(false);
		}
		else
		{
			t.actDes.ShowTower(this);
			t.actDes.ChangeTitle("Active auto-discharging");
			t.actDes.ChangeBody("The tower will discharge its power every " + skillCooldown + " seconds.");
			t.actDes.towerStat.SetActive(false);
		}
		t.PlaceDesBoard();
	}

	public override void OnMakeAction (int id)
	{
		// Each action flips auto-cast, then frees the camera, hides the description and range, and
		// closes the option menu.
		autoCast = !autoCast;
		CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
		TowerOption.instance.actDes.Hide();
		TowerOption.instance.tpc.DeactiveRange();
		TowerOption.instance.gameObject.SetActive(false);
	}
}
