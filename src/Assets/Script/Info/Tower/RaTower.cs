/*
 * A tower that fires straight bullets and also owns a phoenix with a cooldown skill. Each frame,
 * Update first casts the skill when autoCast is on and the skill is ready, then runs the normal
 * reload-paced Attack. UseSkill can also be called directly and checks readiness itself; after a
 * cast, ReadyToUseSkill restores it skillCooldown seconds later. The option panel has a single
 * button that toggles autoCast.
 */
using UnityEngine;
using Unit.Bullet;
using Unit.Enemy;

public class RaTower : MainTower
{
	public Phoenix myBullet;
	public StraightBullet myBullet2;
	public Transform watchPoint;
	public Transform firePoint;
	public float timeBurn;
	public float dps;
	public float skillCooldown;
	/// <summary>
	/// Set false by UseSkill and back to true by the skillCooldown timer; Init starts it true.
	/// </summary>
	public bool canUseSkill;
	public bool autoCast;

	void ReadyToUseSkill()
	{
		canUseSkill = true;
	}

	void ReadyToAttack()
	{
		isReady = true;
	}

	void Update()
	{
		if (canAttack && !isDisable) {
			if (!currentTarget || currentTarget.animationState == EnemyController.AnimationState.Die ||
				!currentTarget.isActiveAndEnabled) {
				FindTarget ();
			}

			if (autoCast && canUseSkill && currentTarget) {
				UseSkill ();
			}

			if (isReady && currentTarget) {
				Attack ();
				isReady = false;
				Invoke ("ReadyToAttack", reloadTime);
			}
		}
	}

	public void UseSkill()
	{
		if (canUseSkill && currentTarget) {
			myBullet.UseSkill ();
			canUseSkill = false;
			Invoke ("ReadyToUseSkill", skillCooldown);
		}
	}

	public override void Init ()
	{
		base.Init ();
		// Every Init makes the skill ready and turns autoCast on, discarding any earlier toggle.
		canUseSkill = true;
		autoCast = true;
		myBullet.gameObject.SetActive (true);
		myBullet.transform.rotation = Quaternion.Euler(0f,0f,0f);
		myBullet.myAnimator.Play ("fly_up");
	}

	public override void Attack()
	{
		StraightBullet b = (StraightBullet)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myBullet2.id);
		b.target = currentTarget;
		b.myTower = this;
		b.transform.position = firePoint.position;
		b.Init ();
	}

	public override void ShowOption (TowerOption t)
	{
		base.ShowOption (t);
		t.actDes.ShowTitle ("Select a mode to control the phoenix");
		// The icon shows the plain sprite while autoCast is on and the active sprite while it is
		// off.
		if (autoCast)
		{
			t.mainTowerFunction [5].OriginImage = optionSprite [0];
			t.mainTowerFunction [5].icon.sprite = optionSprite [0];
		}
		else
		{
			t.mainTowerFunction [5].OriginImage = activeOptionSprite [0];
			t.mainTowerFunction [5].icon.sprite = activeOptionSprite [0];
		}
		t.mainTowerFunction [5].gameObject.SetActive (true);
	}

	public override void OnSelectOption (int id)
	{
		TowerOption option = TowerOption.instance;

		// The preview describes the opposite of the current state, since OnMakeAction flips it.
		if (autoCast)
		{
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Deactive the phoenix");
			option.actDes.ChangeBody ("The phoenix will stay until you reactive it. This is useful if you want to use it effectively.");
			option.actDes.towerStat.SetActive (false);
		}
		else
		{
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Active the phoenix");
			option.actDes.ChangeBody ("The phoenix will strike enemies every " + skillCooldown.ToString() +" seconds.");
			option.actDes.towerStat.SetActive (false);
		}
		option.PlaceDesBoard ();
	}

	public override void OnMakeAction (int id)
	{
		// The id is ignored; any confirm flips autoCast.
		autoCast = !autoCast;
		CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
		TowerOption.instance.actDes.Hide();
		TowerOption.instance.tpc.DeactiveRange ();
		TowerOption.instance.gameObject.SetActive (false);
	}
}
