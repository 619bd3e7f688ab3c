/*
 * Drives the pop-up tower menu over a tower point: it fills the build, upgrade and sell buttons
 * for the selected point, previews a choice, and commits it. A click first goes through
 * CallOptionAtPoint for ordinary points or CallMainTowerOption for main points, which set tpc and
 * the buttons. SelectAction or SelectMainAction then places a preview tower from TowerSpawner and
 * describes it in actDes. MakeAction or MakeMainAction hands the preview back, starts the build,
 * upgrade or sale on tpc, and hides the menu. The shared state is tpc, currentButton and the
 * camera state, which is SELECT while the menu is open and FREE once it closes, including when
 * Update closes it after a click outside.
 */
using UnityEngine;
using Gameplay;
using Gameplay.Spawners;
using Unit.Tower;
using Gameplay.Map;
using DG.Tweening;

public class TowerOption : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so tower points can reach the menu through TowerOption.instance; the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static TowerOption instance;

    /// <summary>
    /// The tower point the menu is working on. Every Select and Make method reads and writes its
    /// tower, so one of the Call methods must run first to set it.
    /// </summary>
    public TowerPointController tpc;

    public TowerButton buildTower1,
    buildTower2, buildTower3, buildTower4,
    upgrade, upgrade1, upgrade2, sell;

    /// <summary>
    /// Extra option buttons for a main tower; Init hides and unselects all of them.
    /// </summary>
    public MainTowerFunction[] mainTowerFunction;

    /// <summary>
    /// Read only for icons and cost. mainTower entries 0 to 3 feed the four build buttons on a main
    /// point, and baseTower entries 0 to 3 feed those on an ordinary point.
    /// </summary>
    public BaseTower[] mainTower, baseTower;

    public ActionDescription actDes;

    /// <summary>
    /// True after CallMainTowerOption opens the menu, false after CallOptionAtPoint.
    /// </summary>
    public bool isMainAction;

    /// <summary>
    /// The button last picked by a Select method. When a different action is picked, this button's
    /// confirm flag and icon are reset.
    /// </summary>
    private TowerButton currentButton;

    /// <summary>
    /// Action tags passed to the Select and Make methods. UPGRADE is used when a tower has one next
    /// level; UPGRADE_1 and UPGRADE_2 are used when it has two.
    /// </summary>
    public enum ButtonAction
    {
        BUILD1, BUILD2, BUILD3, BUILD4, SELL, UPGRADE, UPGRADE_1, UPGRADE_2
    }
    /// <summary>
    /// Screen area of the menu. Update treats a click inside it as a menu click rather than a
    /// dismiss.
    /// </summary>
    public RectTransform myRectTransform;

    /// <summary>
    /// Seconds passed to the point's StartBuild and StartUpgrade for every build and upgrade.
    /// </summary>
    public float timeBuild;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hides every button and main-tower function and forgets currentButton. Each opening therefore
    /// starts from a blank menu, and only the buttons the caller re-enables are shown.
    /// </summary>
    public void Init()
    {
        buildTower1.gameObject.SetActive(false);
        buildTower2.gameObject.SetActive(false);
        buildTower3.gameObject.SetActive(false);
        buildTower4.gameObject.SetActive(false);
        upgrade.gameObject.SetActive(false);
        upgrade1.gameObject.SetActive(false);
        upgrade2.gameObject.SetActive(false);
        sell.gameObject.SetActive(false);

        for (int i = 0; i < mainTowerFunction.Length; i++)
        {
            mainTowerFunction[i].gameObject.SetActive(false);
            mainTowerFunction[i].isSelected = false;
        }
        currentButton = null;
    }

    /// <summary>
    /// Places the description board on the side of the menu with more room: right if the menu is in
    /// the left half of the screen, otherwise left. The offset is 550 pixels scaled to a 2048-wide
    /// screen, so a 1024-pixel-wide screen gives 550 × 1024 / 2048 = 275 pixels.
    /// </summary>
    public void PlaceDesBoard()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);

        if (pos.x < Screen.width / 2)
        {
            actDes.myRectTransform.position = Camera.main.ScreenToWorldPoint(pos + new Vector3(550 * Screen.width / 2048f, 0, 0));
        }
        else
        {
            actDes.myRectTransform.position = Camera.main.ScreenToWorldPoint(pos + new Vector3(-550 * Screen.width / 2048f, 0, 0));
        }
    }

    /// <summary>
    /// Opens the menu for a main tower point. Lock state comes from UserData.pTowerData at indexes
    /// 0, 2, 4 and 6 rather than from GameData, and costs and icons come from mainTower.
    /// </summary>
    public void CallMainTowerOption(MainTowerPoint point)
    {
        CameraController.Instance.cameraState = CameraController.CAMERA_STATE.SELECT;

        isMainAction = true;

        buildTower1.SetLockImageIcon(true);
        buildTower2.SetLockImageIcon(true);
        buildTower3.SetLockImageIcon(true);
        buildTower4.SetLockImageIcon(true);

        tpc = point;
        // If the point already has a tower, no buttons are set up and the menu is only shrunk to
        // zero scale.
        if (!point.tower)
        {
            Init();

            actDes.ShowTitle("Select a tower to build");


            transform.position = point.transform.position;
            // The scale starts at zero and tweens to full size in 0.2 s. DOKill first stops any
            // tween left running from an earlier opening, and SetUpdate(true) lets the tween run
            // independent of Time.timeScale.
            transform.localScale = new Vector3(0, 0, 0);
            transform.DOKill();
            transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetUpdate(true);

            PlaceDesBoard();

            buildTower1.isLock = !UserData.Instance.pTowerData[0];
            buildTower1.OriginImage = mainTower[0].icon[0];
            buildTower1.notEnoughImage = mainTower[0].icon[1];
            buildTower1.gameObject.SetActive(true);
            buildTower1.SetCost(mainTower[0].cost);

            buildTower2.isLock = !UserData.Instance.pTowerData[2];
            buildTower2.OriginImage = mainTower[1].icon[0];
            buildTower2.notEnoughImage = mainTower[1].icon[1];
            buildTower2.gameObject.SetActive(true);
            buildTower2.SetCost(mainTower[1].cost);

            buildTower3.isLock = !UserData.Instance.pTowerData[4];
            buildTower3.OriginImage = mainTower[2].icon[0];
            buildTower3.notEnoughImage = mainTower[2].icon[1];
            buildTower3.gameObject.SetActive(true);
            buildTower3.SetCost(mainTower[2].cost);

            buildTower4.isLock = !UserData.Instance.pTowerData[6];
            buildTower4.OriginImage = mainTower[3].icon[0];
            buildTower4.notEnoughImage = mainTower[3].icon[1];
            buildTower4.gameObject.SetActive(true);
            buildTower4.SetCost(mainTower[3].cost);
        }
        else
        {
            transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Opens the menu for an ordinary point. An empty point gets the four build buttons from
    /// baseTower; an occupied one gets sell plus as many upgrade buttons as its tower has next
    /// levels.
    /// </summary>
    public void CallOptionAtPoint(TowerPointController point)
    {
        CameraController.Instance.cameraState = CameraController.CAMERA_STATE.SELECT;

        isMainAction = false;

        buildTower1.SetLockImageIcon(false);
        buildTower2.SetLockImageIcon(false);
        buildTower3.SetLockImageIcon(false);
        buildTower4.SetLockImageIcon(false);

        // Init runs before the move and tween, so buttons left over from the previous point never
        // appear at the new one.
        Init();

        actDes.ShowTitle("Select a tower to build");


        transform.position = point.transform.position;
        transform.localScale = new Vector3(0, 0, 0);
        transform.DOKill();
        transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetUpdate(true);

        PlaceDesBoard();

        tpc = point;
        if (point.tower == null)
        {
            // Level 0, branch 0 is the entry tower of each of the four lines, and GameData decides
            // whether it is locked.
            buildTower1.isLock = Singleton<GameData>.Instance.CheckTowerLock(0, 0, 0);
            buildTower1.OriginImage = baseTower[0].icon[0];
            buildTower1.notEnoughImage = baseTower[0].icon[1];
            buildTower1.gameObject.SetActive(true);
            buildTower1.SetCost(baseTower[0].cost);

            buildTower2.isLock = Singleton<GameData>.Instance.CheckTowerLock(1, 0, 0);
            buildTower2.OriginImage = baseTower[1].icon[0];
            buildTower2.notEnoughImage = baseTower[1].icon[1];
            buildTower2.gameObject.SetActive(true);
            buildTower2.SetCost(baseTower[1].cost);

            buildTower3.isLock = Singleton<GameData>.Instance.CheckTowerLock(2, 0, 0);
            buildTower3.OriginImage = baseTower[2].icon[0];
            buildTower3.notEnoughImage = baseTower[2].icon[1];
            buildTower3.gameObject.SetActive(true);
            buildTower3.SetCost(baseTower[2].cost);

            buildTower4.isLock = Singleton<GameData>.Instance.CheckTowerLock(3, 0, 0);
            buildTower4.OriginImage = baseTower[3].icon[0];
            buildTower4.notEnoughImage = baseTower[3].icon[1];
            buildTower4.gameObject.SetActive(true);
            buildTower4.SetCost(baseTower[3].cost);
        }
        else
        {
            actDes.ShowTower(point.tower);

            sell.gameObject.SetActive(true);
            sell.SetCost(point.tower.sellCost);

            // Zero next levels shows no upgrade. One shows the single upgrade button, whose icon
            // is not changed here. Two show the two branch buttons, each with its branch's icons.
            // A length above two also shows no upgrade button.
            switch (point.tower.nextLevelTower.Length)
            {
                case (0):
                    break;
                case (1):
                    upgrade.isLock = Singleton<GameData>.Instance.CheckTowerLock(point.tower.nextLevelTower[0].id, 
                                                                                point.tower.nextLevelTower[0].level, 
                                                                                point.tower.nextLevelTower[0].branch);
                    upgrade.gameObject.SetActive(true);
                    upgrade.SetCost(point.tower.nextLevelTower[0].cost);
                    break;
                case (2):
                    upgrade1.OriginImage = point.tower.nextLevelTower[0].icon[0];
                    upgrade1.notEnoughImage = point.tower.nextLevelTower[0].icon[1];
                    upgrade1.isLock = Singleton<GameData>.Instance.CheckTowerLock(point.tower.nextLevelTower[0].id, 
                                                                                  point.tower.nextLevelTower[0].level, 
                                                                                  point.tower.nextLevelTower[0].branch);
                    upgrade1.gameObject.SetActive(true);
                    upgrade1.SetCost(point.tower.nextLevelTower[0].cost);

                    upgrade2.OriginImage = point.tower.nextLevelTower[1].icon[0];
                    upgrade2.notEnoughImage = point.tower.nextLevelTower[1].icon[1];
                    upgrade2.isLock = Singleton<GameData>.Instance.CheckTowerLock(point.tower.nextLevelTower[1].id, 
                                                                                  point.tower.nextLevelTower[1].level, 
                                                                                  point.tower.nextLevelTower[1].branch);
                    upgrade2.gameObject.SetActive(true);
                    upgrade2.SetCost(point.tower.nextLevelTower[1].cost);
                    break;
            }
        }
    }

    /// <summary>
    /// Previews a build on a main point. Any tower already on tpc is replaced with a fresh one of
    /// the chosen line at level 5, branch 1, and its details are shown. Only the four build actions
    /// do anything beyond the button reset.
    /// </summary>
    public void SelectMainAction(ButtonAction action)
    {
        tpc.myAnim.Play("build");
        // Switching to a different action clears the old button's confirm flag and restores its
        // normal icon. Picking the same action again leaves the button as it is.
        if (currentButton != null && currentButton.myAction != action)
        {
            currentButton.isConfirm = false;
            currentButton.icon.sprite = currentButton.OriginImage;
        }

        switch (action)
        {
            case ButtonAction.BUILD1:
                currentButton = buildTower1;
                // Any preview from an earlier choice is handed back through PushTower before the
                // new one is taken, so only one tower sits on the point.
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                BaseTower tower = TowerSpawner.Instance.GetTower(0, 5, 1);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;

                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD2:
                currentButton = buildTower2;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(1, 5, 1);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;

                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD3:
                currentButton = buildTower3;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(2, 5, 1);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;

                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD4:
                currentButton = buildTower4;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(3, 5, 1);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;

                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
        }

    }

    /// <summary>
    /// Previews the chosen action on an ordinary point. Build actions place a level 0, branch 0
    /// tower of that line on the point as a preview; sell and upgrade only change the description
    /// and leave the current tower in place.
    /// </summary>
    public void SelectAction(ButtonAction action)
    {
        tpc.myAnim.Play("build");
        if (currentButton != null && currentButton.myAction != action)
        {
            
            currentButton.isConfirm = false;
            currentButton.icon.sprite = currentButton.OriginImage;
        }

        switch (action)
        {
            case ButtonAction.BUILD1:
                currentButton = buildTower1;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                BaseTower tower = TowerSpawner.Instance.GetTower(0, 0, 0);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;
                
                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD2:
                currentButton = buildTower2;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(1, 0, 0);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;

                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD3:
                currentButton = buildTower3;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(2, 0, 0);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;
                
                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.BUILD4:
                currentButton = buildTower4;
                if (tpc.tower)
                {
                    TowerSpawner.Instance.PushTower(tpc.tower);
                }
                tower = TowerSpawner.Instance.GetTower(3, 0, 0);
                tower.transform.position = tpc.transform.position;
                tpc.tower = tower;
                
                actDes.ShowTower(tower);
                actDes.ChangeTitle("Build <color=green><b>" + tower.myName + "</b></color>");
                break;
            case ButtonAction.SELL:
                currentButton = sell;
                // Example: a tower with sellCost 70 shows "Sell <name> for 70 gold", with the name
                // in green and the amount in yellow.
                actDes.ShowTitle("Sell <color=green><b>" + tpc.tower.myName + "</b></color> for <color=yellow><b>" + tpc.tower.sellCost.ToString() + "</b></color> gold");
                break;
            case ButtonAction.UPGRADE:
                currentButton = upgrade;

                // UPGRADE and UPGRADE_1 both describe nextLevelTower[0]; UPGRADE_2 describes
                // nextLevelTower[1].
                actDes.ShowTower(tpc.tower.nextLevelTower[0]);
                actDes.ChangeTitle("Upgrade to <color=green><b>" + tpc.tower.nextLevelTower[0].myName + "</b></color>");
                break;
            case (ButtonAction.UPGRADE_1):
                currentButton = upgrade1;

                actDes.ShowTower(tpc.tower.nextLevelTower[0]);
                actDes.ChangeTitle("Upgrade to <color=green><b>" + tpc.tower.nextLevelTower[0].myName + "</b></color>");
                break;
            case (ButtonAction.UPGRADE_2):
                currentButton = upgrade2;

                actDes.ShowTower(tpc.tower.nextLevelTower[1]);
                actDes.ChangeTitle("Upgrade to <color=green><b>" + tpc.tower.nextLevelTower[1].myName + "</b></color>");
                break;
        }
    }

    /// <summary>
    /// Commits a main-point build. The preview tower is pushed back, the point starts its timed
    /// build at level 5, branch 1, the camera is freed, and the menu and board are hidden. Any
    /// other action only frees the camera and closes the menu.
    /// </summary>
    public void MakeMainAction(ButtonAction action)
    {
        CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
        switch (action)
        {
            case ButtonAction.BUILD1:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 0, 5, 1);
                break;
            case ButtonAction.BUILD2:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 1, 5, 1);
                break;
            case ButtonAction.BUILD3:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 2, 5, 1);
                break;
            case ButtonAction.BUILD4:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 3, 5, 1);
                break;
        }
        actDes.Hide();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Commits the chosen action on an ordinary point and closes the menu. Builds push back the
    /// preview and start a level 0 build; upgrades start a timed upgrade to the matching next
    /// level. For both, the point itself deducts the gold when it starts.
    /// </summary>
    public void MakeAction(ButtonAction action)
    {
        CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
        switch (action)
        {
            case ButtonAction.SELL:

                // Gold is credited from sellCost before the tower is pushed and tpc.tower is
                // cleared, because the tower can no longer be read afterwards.
                Singleton<GameData>.Instance.Gold += tpc.tower.sellCost;
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.tower = null;
                tpc.myAnim.Play("idle");
                tpc.AfterSell();
                UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);

                break;
            case ButtonAction.BUILD1:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 0, 0, 0);
                break;
            case ButtonAction.BUILD2:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 1, 0, 0);
                break;
            case ButtonAction.BUILD3:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 2, 0, 0);
                break;
            case ButtonAction.BUILD4:
                TowerSpawner.Instance.PushTower(tpc.tower);
                tpc.StartBuild(timeBuild, 3, 0, 0);
                break;
            case ButtonAction.UPGRADE:
            // UPGRADE and UPGRADE_1 share one branch because both stand for nextLevelTower[0].
            case ButtonAction.UPGRADE_1:
                tpc.StartUpgrade(timeBuild, tpc.tower.nextLevelTower[0].id, tpc.tower.nextLevelTower[0].level, tpc.tower.nextLevelTower[0].branch);
                break;
            case ButtonAction.UPGRADE_2:
                tpc.StartUpgrade(timeBuild, tpc.tower.nextLevelTower[1].id, tpc.tower.nextLevelTower[1].level, tpc.tower.nextLevelTower[1].branch);
                break;
        }
        actDes.Hide();
        gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Closes the menu when the left button goes down outside myRectTransform while the camera is
    /// not in UI state. It also resets the point, which drops an unbuilt preview, and hides the
    /// board.
    /// </summary>
    private void Update()
    {
        
        if (Input.GetMouseButtonDown(0) && gameObject.activeSelf 
            && CameraController.Instance.cameraState != CameraController.CAMERA_STATE.UI
            && !RectTransformUtility.RectangleContainsScreenPoint(myRectTransform, Input.mousePosition, Camera.main))
        {
            gameObject.SetActive(false);
            CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;

            if (tpc)
            {
                tpc.Reset();
            }
            actDes.Hide();
        }

        // A two-finger touch resets the point and hides the board but leaves the menu object
        // active.
        if (Input.touchCount == 2)
        {
            if (tpc)
            {
                tpc.Reset();
            }
            actDes.Hide();
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Rebuilds the main-tower menu for the current point. tpc is cast to MainTowerPoint, so this
    /// is meant for points opened through CallMainTowerOption.
    /// </summary>
    public void Reload()
    {
        CallMainTowerOption(tpc as MainTowerPoint);
    }

    /// <summary>
    /// Forwards a main-tower function id to the tower on tpc, which is cast to MainTower.
    /// </summary>
    public void ChangeMainTowerFunction(int id)
    {
        (tpc.tower as MainTower).OnMakeAction(id);
    }

    /// <summary>
    /// Selects a main-tower function on the tower, then clears the confirm flag and icon of every
    /// function button whose id differs, leaving the chosen one as it is.
    /// </summary>
    public void OnSelectMainTowerFunction(int id)
    {
        (tpc.tower as MainTower).OnSelectOption(id);
        for (int i = 0; i < mainTowerFunction.Length; i++)
        {
            if (id != mainTowerFunction[i].id)
            {
                mainTowerFunction[i].isConfirm = false;
                mainTowerFunction[i].icon.sprite = mainTowerFunction[i].OriginImage;
            }
        }
    }

    /// <summary>
    /// Both notifications move the board beside the menu first, so the message appears next to it.
    /// </summary>
    public void ShowLockNotification()
    {
        PlaceDesBoard();
        actDes.ShowTitle("This tower is being locked.");
    }
    public void ShowNotEnoughGoldNotification()
    {
        PlaceDesBoard();
        actDes.ShowTitle("Not enough gold!");
    }
}
