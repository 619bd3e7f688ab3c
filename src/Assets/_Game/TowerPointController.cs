/*
 * A spot on the map that holds one tower and runs its timed build and upgrade. Clicking it opens
 * TowerOption for this point and shows the tower's range. TowerOption then calls StartBuild or
 * StartUpgrade, which take the gold at once, play the effect and progress bar, and start a
 * coroutine that places the finished tower from TowerSpawner after the wait. isBuild blocks clicks
 * until that coroutine ends, and Reset, also run on mission restart, drops any tower that cannot
 * attack.
 */
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Unit.Tower;
using UnityEngine;
using UnityEngine.UI;
using Gameplay.Spawners;

namespace Gameplay.Map
{
    public class TowerPointController : MonoBehaviour
    {
        public BaseTower tower;

        public Canvas myCanvas;

        protected GameObject range;

        public RectTransform myRectTransform;

        public Image progressBar, progress;

        public Animator myAnim;

        public Animator effect;

        protected bool isBuild;

        /// <summary>
        /// Range scale per unit of radius; z is 0 so the range shape stays flat.
        /// </summary>
        protected Vector3 baseScale = new Vector3(1, 1, 0);

        void Start()
        {
            myCanvas.worldCamera = Camera.main;
            gameObject.tag = Constant.Tag.TowerPoint;
            progressBar.gameObject.SetActive(false);
            isBuild = false;
            range = PrepareObject.Instance.range;

            // z follows y, so for example y = 20 gives z = 2, and points lower on the map get a
            // smaller z.
            Vector3 p = transform.position;
            p.z = p.y / 10;
            transform.position = p;

            ApplicationEvent.RestartMission.AddListener(Reset);
        }

        /// <summary>
        /// Ignored while a build runs, when the tower is disabled, or when the camera is in TARGET
        /// state. Otherwise it opens the menu and, for an occupied point, shows the shared range
        /// object scaled by rangeRadius; radius 3 gives a scale of (3, 3, 0).
        /// </summary>
        public virtual void OnMouseClick()
        {
            if (!isBuild)
            {
                if (tower&&tower.isDisable)
                {
                    //Do nothing
                }
                else
                {
                    if (CameraController.Instance.cameraState != CameraController.CAMERA_STATE.TARGET)
                    {
                        TowerOption.instance.gameObject.SetActive(true);
                        TowerOption.instance.CallOptionAtPoint(this);
                        if (tower)
                        {
                            range.transform.localScale = baseScale * tower.rangeRadius;
                            range.transform.position = transform.position;
                            range.SetActive(true);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Clears the build visuals and decides what stays. A tower with canAttack false is pushed
        /// back and the point goes idle. A finished tower, which the finish coroutines mark
        /// canAttack, is kept.
        /// </summary>
        public void Reset()
        {
            isBuild = false;
            range.SetActive(false);
            effect.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);

            if ((tower && !tower.canAttack) || !tower)
            {
                if (tower)
                {
                    TowerSpawner.Instance.PushTower(tower);
                }
                tower = null;
                myAnim.Play("idle");
            }
            else
            {
                myAnim.Play("build");
            }
        }

        public void StartBuild(float duration, int id, int level, int branch)
        {
            isBuild = true;
            range.SetActive(false);

            // The prefab is loaded only to read its cost, which is taken from gold when the build
            // starts, not when it ends.
            BaseTower temp = ((GameObject)Resources.Load(Constant.PrefabPath.Tower(id, level, branch))).GetComponent<BaseTower>();
            Singleton<GameData>.Instance.Gold -= temp.cost;
            UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);

            myAnim.Play("build");
            effect.gameObject.SetActive(true);
            effect.transform.position = transform.position;
            effect.Play("build_tower");
            progressBar.gameObject.SetActive(true);
            // From() makes the fill run from 0 up to its current amount over the build time.
            progress.DOFillAmount(0, duration).From();
            // Runs on the Timing coroutine runner under the tag "tpc".
            Timing.RunCoroutine(FinishBuild(duration, id, level, branch), "tpc");
            ApplicationEvent.TowerPointSound.StartBuild.Invoke();
        }

        public void AfterSell()
        {
            range.SetActive(false);
        }

        public void StartUpgrade(float duration, int id, int level, int branch)
        {
            isBuild = true;
            range.SetActive(false);


            BaseTower temp = ((GameObject)Resources.Load(Constant.PrefabPath.Tower(id, level, branch))).GetComponent<BaseTower>();
            Singleton<GameData>.Instance.Gold -= temp.cost;
            UIManagerSingleton<UIManager>.Instance.SetCrystal(Singleton<GameData>.Instance.Gold);
            effect.gameObject.SetActive(true);
            effect.transform.position = transform.position;
            effect.Play("upgrade");
            progressBar.gameObject.SetActive(true);
            progress.DOFillAmount(0, duration).From();
            Timing.RunCoroutine(FinishUpgrade(duration, id, level, branch), "tpc");
            ApplicationEvent.TowerPointSound.StartBuild.Invoke();
        }

        /// <summary>
        /// Unlike FinishBuild, returns the old tower through PushTower before taking the upgraded
        /// one.
        /// </summary>
        private IEnumerator<float> FinishUpgrade(float duration, int id, int level, int branch)
        {
            yield return Timing.WaitForSeconds(duration);
            isBuild = false;
            effect.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);

            TowerSpawner.Instance.PushTower(tower);


            BaseTower temp = TowerSpawner.Instance.GetTower(id, level, branch);
            temp.transform.position = transform.position;
            temp.canAttack = true;
            tower = temp;
            temp.Init();

            ApplicationEvent.TowerPointSound.FinishBuild.Invoke();
        }

        /// <summary>
        /// No tower is pushed here; MakeAction has already returned the preview before calling
        /// StartBuild.
        /// </summary>
        private IEnumerator<float> FinishBuild(float duration, int id, int level, int branch)
        {
            yield return Timing.WaitForSeconds(duration);
            isBuild = false;
            progressBar.gameObject.SetActive(false);
            effect.gameObject.SetActive(false);

            BaseTower temp = TowerSpawner.Instance.GetTower(id, level, branch);
            temp.transform.position = transform.position;
            temp.canAttack = true;
            tower = temp;
            temp.Init();

            ApplicationEvent.TowerPointSound.FinishBuild.Invoke();
        }

        /// <summary>
        /// Clears the point without returning its tower to TowerSpawner.
        /// </summary>
        public void Reset2()
        {
            isBuild = false;
            tower = null;
            myAnim.Play("idle");
        }

        public void DeactiveRange()
        {
            range.SetActive(false);
        }
    }
}
