/*
 * Builds the Gameplay scene's objects in code. Canvas makes the camera, event system and
 * world-space canvas. The managers, the six spawners and the PrepareObject pools follow. UIManager
 * is then wired to its HUD texts, its buttons, the shop built by WorldMapScene.Shop, and its
 * popups. The end board, the item bar and the tower option board are built next. Most of the
 * wiring is direct field assignment and onClick listeners; popups start inactive, and the shared
 * cover is made last and handed to every item button.
 */
using Data;
using Gameplay;
using Gameplay.Spawners;
using Unit.Bullet;
using Unit.Enemy;
using Unit.Explosion;
using Unit.Item;
using Unit.Tower;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The Gameplay scene: the managers, spawners and pools, the HUD and its popups, the tower option board.
public static class GameplayScene
{
	public static void Build()
	{
		Transform ui = Host.Canvas();
		// Kept for the item buttons at the end.
		GraphicRaycaster gr = ui.GetComponent<GraphicRaycaster>();
		// The camera made by Canvas also gets the CameraController.
		Host.Add<CameraController>(ui.GetComponent<Canvas>().worldCamera.gameObject);
		Host.Managers();
		Host.Parameters();
		Host.Add<TowerSpawner>(Host.Go("TowerSpawner"));
		Host.Add<EnemySpawner>(Host.Go("EnemySpawner"));
		Host.Add<BulletSpawner>(Host.Go("BulletSpawner"));
		Host.Add<ExplosionSpawner>(Host.Go("ExplosionSpawner"));
		Host.Add<StatusSpawner>(Host.Go("StatusSpawner"));
		Host.Add<ItemSpawner>(Host.Go("ItemSpawner"));
		Pools();

		UIManager m = Host.Add<UIManager>(Host.Go("UIManager"));
		m.textMissionName = Host.Text("Mission", ui);
		m.textWaveStatus = Host.Text("Wave", ui);
		m.textHealthStatus = Host.Text("Health", ui);
		m.textCrystal = Host.Text("Gold", ui);
		m.buttonPause = Host.Button<ButtonPauseController>("Pause", ui, 8.3f, 4.5f);
		StartWaveButtonController wave = Host.Button<StartWaveButtonController>("StartWave", ui, -8, 0);
		wave.goldBonusText = Host.Text("GoldBonus", wave.transform);
		wave.myAnim = Host.Add<Animator>(wave.gameObject);
		m.buttonStartWave = wave.gameObject;

		m.shop = WorldMapScene.Shop(ui);
		// Back closes the shop through UIManager.
		Host.Button("Back", m.shop.transform, m.HideShopPopup, -3.5f, 2.5f);
		Host.Button<ButtonShop>("Shop", ui, 6.5f, 4.5f).shopPopup = m.shop;
		m.unitInfomation = Host.Popup<Unit.Shared.UnitInfomationController>("UnitInfoPopup", ui);

		m.endGameBoard = EndBoard(ui, m.shop);
		m.option = Host.Popup<OptionController>("OptionPopup", ui);
		m.option.pauseButton = m.buttonPause;
		// Resume reuses the pause button's own handler.
		Host.Button("Resume", m.option.transform, m.buttonPause.OnClick, 0, 1);
		Host.Button<Gameplay.UI.Option.ButtonRestartController>("Restart", m.option.transform, 0, 0);
		Host.Button<Gameplay.UI.Option.ButtonHomeController>("Quit", m.option.transform, 0, -1);
		m.restartPopup = Host.Popup<RestartPopupController>("RestartPopup", ui);
		Host.Text("RestartText", m.restartPopup.transform, "Restart this mission?");
		// Accept and cancel on both confirm popups are given the end board.
		Host.Button<Gameplay.UI.RestartPopup.ButtonAcceptController>("RestartAccept", m.restartPopup.transform, -1, -1).end = m.endGameBoard;
		Host.Button<Gameplay.UI.RestartPopup.ButtonCancelController>("RestartCancel", m.restartPopup.transform, 1, -1).end = m.endGameBoard;
		m.quitPopup = Host.Popup<QuitPopupController>("QuitPopup", ui);
		Host.Text("QuitText", m.quitPopup.transform, "Quit this mission?");
		Host.Button<Gameplay.UI.QuitPopup.ButtonAcceptController>("QuitAccept", m.quitPopup.transform, -1, -1).end = m.endGameBoard;
		Host.Button<Gameplay.UI.QuitPopup.ButtonCancelController>("QuitCancel", m.quitPopup.transform, 1, -1).end = m.endGameBoard;
		// Left active and parked at y 2000, far above the camera's view of y -5 to 5, so OnScreen
		// and click treat it as hidden.
		ComingSoonPopup soon = Host.Popup<ComingSoonPopup>("ComingSoonPopup", ui, true);
		Host.Text("ComingSoonText", soon.transform, "Coming soon!");
		Host.Button("OK", soon.transform, soon.OnClickOK, 0, -2);
		soon.transform.position = new Vector3(0, 2000, 0);

		GameplayManager gm = Host.Add<GameplayManager>(Host.Go("GameplayManager"));
		Host.Add<ReadMapData>(Host.Go("ReadMapData"));
		// One item popup is shared by the gameplay manager, the UI manager and the shop.
		gm.moreItem = m.moreItem = m.shop.itemList = Items(ui, m.shop);
		Host.Button<ButtonMoreItemController>("MoreItem", ui, -8.3f, -4.5f);
		Options(ui, m.shop);

		// Drawn last: topmost for the item buttons' raycast.
		GameObject cover = Host.Ui("Cover", ui, 0, 0, 18, 10);
		// Tagged so it can be found by tag, and inactive until used.
		cover.tag = "cover";
		Host.Add<Image>(cover);
		cover.SetActive(false);
		// Every item button gets the same cover and the canvas's raycaster.
		foreach (ItemButton b in m.moreItem.itemBtn)
		{
			b.cover = cover;
			b.gr = gr;
		}
	}

	// PrepareObject prewarms a pool entry of every registered unit (main towers are built fresh with this map's stats).
	static void Pools()
	{
		PrepareObject p = Host.Add<PrepareObject>(Host.Go("PrepareObject"));
		List<BaseTower> towers = new List<BaseTower>();
		// Tries ids 0 to 3, levels 0 to 4 and branches 0 to 2, so the main towers at level 5 are
		// never pooled; paths with no prefab are skipped.
		for (int id = 0; id < 4; id++)
			for (int level = 0; level < 5; level++)
				for (int branch = 0; branch < 3; branch++)
					Load(Constant.PrefabPath.Tower(id, level, branch), towers);
		p.AllTower = towers.ToArray();
		// The counts are how many ids are tried; paths that load nothing add no entry.
		p.AllEnemy = All<EnemyController>(Constant.PrefabPath.Enemy, 23);
		p.AllBullet = All<BaseBullet>(Constant.PrefabPath.Bullet, 20);
		p.AllExplosion = All<BaseExplosion>(Constant.PrefabPath.Explosion, 10);
		p.AllItem = All<BaseItem>(Constant.PrefabPath.Item, 2);
		p.range = Host.Go("RangeCircle");
		Host.Add<SpriteRenderer>(p.range);
		p.range.SetActive(false);
	}

	static T[] All<T>(System.Func<int, string> path, int count) where T : Component
	{
		List<T> list = new List<T>();
		for (int i = 0; i < count; i++)
			Load(path(i), list);
		return list.ToArray();
	}

	static void Load<T>(string path, List<T> list) where T : Component
	{
		// Only a loaded GameObject adds its component; a missing path is passed over without
		// error.
		if (Resources.Load(path) is GameObject go)
			list.Add(go.GetComponent<T>());
	}

	static EndGameBoard EndBoard(Transform ui, ShopPopupController shop)
	{
		EndGameBoard b = Host.Popup<EndGameBoard>("EndGameBoard", ui);
		Transform t = b.transform;
		// The clips' events, at their ends; the board animates on unscaled time (the defeat stops the game's time).
		b.myAnim = Host.Add<Animator>(b.gameObject);
		// Unscaled time keeps the board animating while the game's time is stopped.
		b.myAnim.updateMode = AnimatorUpdateMode.UnscaledTime;
		b.myAnim.AddEvent("victory", 1f, "OnWinAnimFinish");
		b.myAnim.AddEvent("defeat", 1f, "OnLoseAnimFinish");
		b.stars = new GameObject[3];
		b.soundStar = new AudioSource[3];
		for (int i = 0; i < 3; i++)
		{
			// Stars are "*" texts named Star1 to Star3, and they stay hidden until the board turns
			// them on.
			b.stars[i] = Host.Text("Star" + (i + 1), t, "*").gameObject;
			Host.Add<Animator>(b.stars[i]);
			b.stars[i].SetActive(false);
			// The three star sounds are all on the board object itself.
			b.soundStar[i] = Host.Add<AudioSource>(b.gameObject);
		}
		b.starEffect = Host.Add<ParticleSystem>(Host.Go("StarEffect", t));
		b.gemText = Host.Text("GemEarned", t);
		b.shop = shop;
		Host.Button("Replay", t, b.Replay, -2, -2);
		Host.Button("Next", t, b.NextMission, 0, -2);
		Host.Button("EndHome", t, b.Home, 2, -2);
		Host.Button("EndShop", t, b.Shop, -2, -3);
		Host.Button("Rate", t, b.OnClickButtonRate, 0, -3);
		Host.Button("Video", t, b.OnclickButtonVideo, 2, -3);
		return b;
	}

	// The item bar: meteor and frozen, then three slots with no item (locked).
	static MoreItemPopupController Items(Transform ui, ShopPopupController shop)
	{
		MoreItemPopupController popup = Host.Popup<MoreItemPopupController>("MoreItemPopup", ui);
		for (int i = 0; i < popup.itemBtn.Length; i++)
		{
			// One button per slot of itemBtn, at x = -7 + 1.2i, so slot 2 is at -4.6.
			ItemButton b = Host.Button<ItemButton>("UseItem" + i, popup.transform, -7 + i * 1.2f, -4.5f);
			b.myImage = b.GetComponent<Image>();
			// Slots 0 and 1 get the meteor and frozen prefabs; later slots get null.
			b.myItem = i < 2 ? Host.Prefab<BaseItem>(Constant.PrefabPath.Item(i)) : null;
			b.textBox = Host.Ui("TextBox", b.transform);
			b.quantity = Host.Text("UseItem" + i + "Count", b.textBox.transform);
			b.shopPopup = shop;
			popup.itemBtn[i] = b;
		}
		return popup;
	}

	// The tower option board (opened on a tower point) and its description board.
	static void Options(Transform ui, ShopPopupController shop)
	{
		// A 3.2 by 3.2 board centred on the origin.
		GameObject board = Host.Ui("TowerOption", ui, 0, 0, 3.2f, 3.2f);
		TowerOption o = Host.Add<TowerOption>(board);
		o.myRectTransform = board.GetComponent<RectTransform>();
		o.timeBuild = 1f;
		// Per tower id, the level 0 branch 0 prefab to build and the level 5 branch 1 main tower.
		o.baseTower = new BaseTower[4];
		o.mainTower = new BaseTower[4];
		for (int i = 0; i < 4; i++)
		{
			o.baseTower[i] = Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(i, 0, 0));
			o.mainTower[i] = Host.Prefab<BaseTower>(Constant.PrefabPath.Tower(i, 5, 1));
		}
		// Build buttons sit at the board's four corners, at ±1. Upgrade buttons are at y 1.2 and
		// Sell at -1.2.
		o.buildTower1 = Button(board, "Build1", TowerOption.ButtonAction.BUILD1, -1, 1, shop);
		o.buildTower2 = Button(board, "Build2", TowerOption.ButtonAction.BUILD2, 1, 1, shop);
		o.buildTower3 = Button(board, "Build3", TowerOption.ButtonAction.BUILD3, -1, -1, shop);
		o.buildTower4 = Button(board, "Build4", TowerOption.ButtonAction.BUILD4, 1, -1, shop);
		o.upgrade = Button(board, "Upgrade", TowerOption.ButtonAction.UPGRADE, 0, 1.2f, shop);
		o.upgrade1 = Button(board, "Upgrade1", TowerOption.ButtonAction.UPGRADE_1, -1, 1.2f, shop);
		o.upgrade2 = Button(board, "Upgrade2", TowerOption.ButtonAction.UPGRADE_2, 1, 1.2f, shop);
		o.sell = Button(board, "Sell", TowerOption.ButtonAction.SELL, 0, -1.2f, shop);
		o.mainTowerFunction = new MainTowerFunction[6];
		for (int i = 0; i < 6; i++)
		{
			// Two rows of three: x is -1.25, 0 or 1.25 from i % 3, and y is 1 for i below 3, else
			// -1. For example, i = 4 is at (0, -1).
			Button b = Host.Button("MainFunction" + i, board.transform, null, -1.25f + i % 3 * 1.25f, i < 3 ? 1 : -1);
			MainTowerFunction f = o.mainTowerFunction[i] = Host.Add<MainTowerFunction>(b.gameObject);
			f.id = i;
			f.icon = b.image;
			f.myButton = b;
			b.onClick.AddListener(f.OnPressed);
			// Hidden until the board shows the main tower's functions.
			b.gameObject.SetActive(false);
		}

		// The description board sits at (4, 0) and stays hidden until used.
		GameObject des = Host.Ui("ActionDescription", ui, 4, 0, 4, 3);
		ActionDescription a = o.actDes = Host.Add<ActionDescription>(des);
		a.myRectTransform = des.GetComponent<RectTransform>();
		a.title = Host.Text("ActionTitle", des.transform);
		a.body = Host.Text("ActionBody", des.transform);
		a.towerStat = Host.Ui("TowerStat", des.transform);
		a.damage = Host.Text("Damage", a.towerStat.transform);
		a.range = Host.Text("Range", a.towerStat.transform);
		a.reload = Host.Text("Reload", a.towerStat.transform);
		a.duration = Host.Text("Duration", a.towerStat.transform);
		des.SetActive(false);
		// Closed (its Awake has set TowerOption.instance) until a tower point opens it.
		board.transform.localScale = Vector3.zero;
	}

	static TowerButton Button(GameObject board, string name, TowerOption.ButtonAction action, float x, float y, ShopPopupController shop)
	{
		Button b = Host.Button(name, board.transform, null, x, y);
		TowerButton t = Host.Add<TowerButton>(b.gameObject);
		t.myAction = action;
		t.myButton = b;
		t.icon = b.image;
		// The cost text is a child of the button, and its own object serves as costBoard.
		t.cost = Host.Text(name + "Cost", b.transform);
		t.costBoard = t.cost.gameObject;
		t.shop = shop;
		b.onClick.AddListener(t.OnPressed);
		// Every action button starts hidden; the board picks which ones to show.
		b.gameObject.SetActive(false);
		return t;
	}
}
