/*
 * A tower that launches bots in one of four modes: 0 mine bot, 1 pull bot, 2 spike trap, 3
 * sentinel; option 4 places a rally flag for sentinels. Attack starts the animation and remembers
 * the target, then OnAttack spawns the mode's bot from the bullet pool at that target's position
 * and clears the remembered target. Sentinels are kept in myBot so that Rally can send them all to
 * a new flag position. ShowOption, OnSelectOption and OnMakeAction are the option panel's show,
 * preview and commit steps.
 */
using UnityEngine;
using Unit.Bullet;
using Unit.Enemy;
using System.Collections.Generic;

public class AutobotTower : MainTower 
{
	int mode;

	/// <summary>
	/// Indexed by mode 0 to 3 (mine, pull bot, spike trap, sentinel); reload_time uses the same
	/// indices.
	/// </summary>
	public float[] damages;
	public float[] reload_time;
	/// <summary>
	/// Cap on live sentinels held in myBot, compared against the list count before each spawn.
	/// </summary>
	public float maxNumOfSentinel;
	public int maxNumOfEnemiesPulled;
	public float spikeTrapDuration;

	public Transform firePoint;
	public Flag flag;
	public Mine myMine;
	public PullBot myOctobot;
	public Driller mySpikeTrap;
	public SentinelBot mySentinel;

	/// <summary>
	/// Target captured when the attack animation starts, so OnAttack aims where that enemy is even
	/// if currentTarget has changed by then.
	/// </summary>
	EnemyController tempTarget;

	/// <summary>
	/// Sentinels this tower has spawned; Init empties it and Rally walks it.
	/// </summary>
	public List<SentinelBot> myBot = new List<SentinelBot>();

	public override void Attack()
	{
		myAnimator.SetTrigger ("attack");
		tempTarget = currentTarget;
	}

	public override void Init()
	{
		base.Init ();

		mode = 0;
		// Forgets sentinels from any earlier use of this tower so the cap check starts from zero.
		myBot.Clear ();
		if (canAttack)
		{
			myAnimator.SetTrigger ("init");
		}
	}

	void InitSentinel()
	{
		SentinelBot s = (SentinelBot)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (mySentinel.id);
		s.transform.position = firePoint.transform.position;
		// Sentinels take their damage from slot 3 and head for the flag's current position when
		// spawned.
		s.damage = damages [3];
		s.myBoss = this;
		myBot.Add (s);
		s.Init (flag.transform.position);
	}

	void OnAttack()
	{
		switch (mode) {
		case 0:

			Mine m = (Mine)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myMine.id);
			m.transform.position = firePoint.transform.position;
			m.damage = damages [0];
			m.Init (tempTarget.transform.position);

			break;
		case 1:

			PullBot o = (PullBot)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (myOctobot.id);
			o.transform.position = firePoint.transform.position;
			o.damage = damages [1];
			o.maxNumOfEnemyPull = maxNumOfEnemiesPulled;
			o.Init2 (tempTarget.transform.position);

			break;
		case 2:

			Driller d = (Driller)SingletonMonoBehaviour<BulletSpawner>.Instance.GetBullet (mySpikeTrap.id);
			d.transform.position = firePoint.transform.position;
			d.damage = damages [2];
			d.duration = spikeTrapDuration;
			d.Init (tempTarget.transform.position);

			break;
		case 3:

			// At the cap this shot does nothing, but the reload started by Update still runs.
			if (myBot.Count < maxNumOfSentinel)
			{
				this.InitSentinel ();
			}

			break;
		}

		// Cleared once used; each OnAttack relies on the target stored by the Attack before it.
		tempTarget = null;
	}

	/// <summary>
	/// Sends every stored sentinel to pos; Flag calls this when the player taps a spot.
	/// </summary>
	public void Rally(Vector3 pos)
	{
		for (int i = 0; i < myBot.Count; i++) 
		{
			myBot [i].ChangeRallyPoint (pos);
		}
	}

	public override void ShowOption (TowerOption t)
	{
		base.ShowOption (t);

		t.actDes.ShowTitle ("Select an attack mode for this tower");

		t.mainTowerFunction [0].OriginImage = optionSprite [0];
		t.mainTowerFunction [0].gameObject.SetActive (true);
		t.mainTowerFunction [1].OriginImage = optionSprite [1];
		t.mainTowerFunction [1].gameObject.SetActive (true);
		t.mainTowerFunction [2].OriginImage = optionSprite [2];
		t.mainTowerFunction [2].gameObject.SetActive (true);
		t.mainTowerFunction [3].OriginImage = optionSprite [3];
		t.mainTowerFunction [3].gameObject.SetActive (true);
		t.mainTowerFunction [4].OriginImage = optionSprite [4];
		t.mainTowerFunction [4].gameObject.SetActive (true);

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
		case 2:
			t.mainTowerFunction [2].OriginImage = activeOptionSprite [2];
			t.mainTowerFunction [2].icon.sprite = activeOptionSprite [2];
			t.mainTowerFunction [2].isSelected = true;
			break;
		case 3:
			t.mainTowerFunction [3].OriginImage = activeOptionSprite [3];
			t.mainTowerFunction [3].icon.sprite = activeOptionSprite [3];
			t.mainTowerFunction [3].isSelected = true;
			break;
		}

		// Opening the panel hides any rally flag still showing.
		flag.gameObject.SetActive (false);
	}

	public override void OnSelectOption (int id)
	{
		TowerOption option = TowerOption.instance;

		switch (id) {
		case 0:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Mine bot");
			option.actDes.ChangeBody ("Fire a bot that sets up 4 mines on the ground.");
			option.actDes.ChangeStat (damages[0], rangeRadius, reload_time[0], 0f);
			break;

		case 1:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Octobot");
			option.actDes.ChangeBody ("After setting up, this bot pulls up to " + maxNumOfEnemiesPulled.ToString() + " enemies to its position then explodes.");
			option.actDes.ChangeStat (damages[1], rangeRadius, reload_time[1], 0f);
			break;

		case 2:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Trap bot");
			option.actDes.ChangeBody ("This bot set a spike trap on the ground. Deals heavy damage to enemies stepping in.");
			option.actDes.ChangeStat (damages[2], rangeRadius, reload_time[2], 0f);
			break;

		case 3:
			option.actDes.ShowTower (this);
			option.actDes.ChangeTitle ("Sentinel bot");
			option.actDes.ChangeBody ("This bot locks, chases, catched its target then explodes. You can control this bot by setting its rally point. You can store up to " + maxNumOfSentinel.ToString() + " bots of this type.");
			option.actDes.ChangeStat (damages[3], rangeRadius, reload_time[3] ,0f);
			break;

		case 4:
			// Rally option: instead of a preview, it closes the panel and range display and
			// switches the camera to TARGET, the state in which Flag waits for a tap.
			option.actDes.ShowTitle ("Select a rally point for sentinel bots");
			option.gameObject.SetActive (false);
			SingletonMonoBehaviour<PrepareObject>.Instance.range.SetActive(false);
			CameraController.Instance.cameraState = CameraController.CAMERA_STATE.TARGET;
			flag.gameObject.SetActive (true);
			// Drops a pending Hide from an earlier rally so the flag is not switched off while the
			// player chooses the new spot.
			flag.CancelInvoke ();
			break;
		}

		option.PlaceDesBoard ();
	}

	public override void OnMakeAction (int id)
	{
		// Only ids 0 to 3 change the mode; any other id just closes the panel.
		switch (id) {
		case 0:
			mode = 0;
			reloadTime = reload_time [0];
			break;

		case 1:
			mode = 1;
			reloadTime = reload_time [1];
			break;

		case 2:
			mode = 2;
			reloadTime = reload_time [2];
			break;

		case 3:
			mode = 3;
			reloadTime = reload_time [3];
			break;
		}

		CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
		TowerOption.instance.actDes.Hide();
		TowerOption.instance.tpc.DeactiveRange ();
		TowerOption.instance.gameObject.SetActive (false);
	}
}
