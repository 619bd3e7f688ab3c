/*
 * A selectable tower that fires chemical bullets in one of two modes: mode 0 sends slowing
 * bullets, mode 1 sends freezing bullets that can shatter. ShowOption lights up the icon of the
 * current mode, OnSelectOption previews a mode's stats on the description board, and OnMakeAction
 * commits the choice by setting mode and the matching reload time, then closes the option panel.
 * Attack only starts the attack animation; OnAttack does the spawning and reads mode to pick the
 * bullet.
 */
using UnityEngine;
using Unit.Bullet;

public class AlchemyTower : MainTower
{
	public Transform firePoint;
	/// <summary>
	/// Indexed by mode: entry 0 is the slow duration and entry 1 the freeze duration; reload_time
	/// follows the same order.
	/// </summary>
	public float[] duration;
	public float[] reload_time;
	public int maxTarget;
	public float slowScale;
	public int shatterRate;
	public SlowBullet mySlowBullet;
	public SlowBullet myFrozenBullet;

	/// <summary>
	/// Current bullet mode, 0 or 1; any other value makes OnAttack fire nothing.
	/// </summary>
	int mode;

	public override void Attack()
	{
		myAnimator.SetTrigger ("attack");
	}

	public override void Init()
	{
		base.Init ();
		mode = 0;
		reloadTime = reload_time [0];
	}

	public override void OnMakeAction (int id)
	{
		mode = id;
		// id also indexes reload_time, so only 0 and 1 are valid here.
		reloadTime = reload_time [id];
		CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
		TowerOption.instance.actDes.Hide();
		TowerOption.instance.tpc.DeactiveRange ();
		TowerOption.instance.gameObject.SetActive (false);
	}

	public override void OnSelectOption (int id)
	{
		TowerOption option = TowerOption.instance;

		switch (id) {
		case 0:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Slow bullet");
			option.actDes.ChangeBody ("This bullet contains many types of animal venom which cause injures on victim's nerve system, make it paralyzed and get damage.");
			option.actDes.ChangeStat (damage, rangeRadius, reload_time [0],duration[0]);
			break;

		case 1:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Frozen bullet");
			option.actDes.ChangeBody ("Contains the gas cooled down to solid state, this bullet freeze enemies, make them cannot move. Frozen enemy can be shattered on defrosting.");
			option.actDes.ChangeStat (0f, rangeRadius, reload_time [1], duration [1]);
			break;
		}
	
		option.PlaceDesBoard ();
	}

	public override void ShowOption (TowerOption t)
	{
		base.ShowOption (t);

		t.actDes.ShowTitle ("Select a chemical bullet to fire");
		t.mainTowerFunction [0].OriginImage = optionSprite [0];
		t.mainTowerFunction [0].gameObject.SetActive (true);
		t.mainTowerFunction [1].OriginImage = optionSprite [1];
		t.mainTowerFunction [1].gameObject.SetActive (true);

		switch (mode) {
		case 0:
			t.mainTowerFunction [0].OriginImage = activeOptionSprite [0];
			t.mainTowerFunction [0].icon.sprite = activeOptionSprite [0];
			t.mainTowerFunction [0].isSelected = true;
			break;
		case 1:
			t.mainTowerFunction [1].OriginImage = activeOptionSprite [1];
			t.mainTowerFunction [1].icon.sprite = activeOptionSprite [1];
			t.mainTowerFunction [1].isSelected = true;
			break;
		}
	}

	void OnAttack()
	{
		switch (mode) {
		case 0:
			// Fires one bullet per enemy, up to maxTarget, from the front of enemyInSight: with 5
			// enemies and maxTarget 3, the first three each get a bullet.
			int slowSize = enemyInSight.Count < maxTarget ? enemyInSight.Count : maxTarget;
			for (int i = 0; i < slowSize; i++) {
				SlowBullet b = (SlowBullet)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (mySlowBullet.id);
				b.transform.position = firePoint.position;
				b.myTower = this;
				b.target = enemyInSight [i];
				b.timeSlow = duration [0];
				b.slowScale = slowScale;
				b.Init ();
			}
			break;

		case 1:
			slowSize = enemyInSight.Count < maxTarget ? enemyInSight.Count : maxTarget;
			for (int i = 0; i < slowSize; i++) {
				// The pooled object fetched by myFrozenBullet's id is cast to FrozenBullet, so
				// that pool entry must be one.
				FrozenBullet b = (FrozenBullet)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myFrozenBullet.id);
				b.transform.position = firePoint.position;
				b.myTower = this;
				b.target = enemyInSight [i];
				b.timeSlow = duration [1];
				b.shatterRate = shatterRate;
				b.Init ();
			}
			break;
		}
		}
}
