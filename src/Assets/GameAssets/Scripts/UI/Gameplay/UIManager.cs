/*
 * In-game UI hub holding the HUD texts and every gameplay popup. Other scripts call its Show and
 * Hide methods, which go through the popup helpers of UIManagerSingleton. It also feeds the end
 * board with victory or defeat. Each frame it handles the back key, closing the topmost popup or,
 * with nothing open during play, freezing time and asking to quit.
 */
namespace Gameplay
{
    using Unit.Shared;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIManager : UIManagerSingleton<UIManager>
    {
        public Text textMissionName;

        public Text textWaveStatus;

        public Text textHealthStatus;

        public Text textCrystal;

        public OptionController option;

        public QuitPopupController quitPopup;

        public RestartPopupController restartPopup;

        public MoreItemPopupController moreItem;

        public UnitInfomationController unitInfomation;

        public ButtonPauseController buttonPause;

        public GameObject buttonStartWave;

        public EndGameBoard endGameBoard;

        public ShopPopupController shop;

        /// <summary>
        /// Last totals passed in, reused by the one-argument overloads.
        /// </summary>
        private int totalWave;
        private int totalHealth;

        public void SetTextMissionName(int missionId)
        {
            this.textMissionName.text = "Mission " + missionId;
        }

        public void SetTextWaveStatus(int currentWave, int totalWave)
        {
            this.totalWave = totalWave;
            // Current 3 with total 10 shows Wave 3/10.
            this.textWaveStatus.text = "Wave " + currentWave + "/" + totalWave;
        }

        public void SetTextWaveStatus(int currentWave)
        {
            this.SetTextWaveStatus(currentWave, this.totalWave);
        }

        public void SetHealthStatus(int currentHealth, int totalHealth)
        {
            this.totalHealth = totalHealth;

            // Only the current value is shown; the total is stored for the overload.
            this.textHealthStatus.text = "" + currentHealth;
        }

        public void SetHealthStatus(int currentHealth)
        {
            this.SetHealthStatus(currentHealth, this.totalHealth);
        }

        public void SetCrystal(int crystal)
        {
            this.textCrystal.text = crystal.ToString();
        }

        public void ShowOptionPopup()
        {
            this.ShowPopup(this.option);
        }

        public void HideOptionPopup()
        {
            this.HidePopup(this.option);
        }

        public void ShowQuitPopup()
        {
            this.ShowPopup(this.quitPopup);
        }

        public void HideQuitPopup()
        {
            // Time resumes only when the pause flag is off, because the back key can open this
            // popup with time frozen.
            if (!Singleton<GameData>.Instance.IsGamePaused)
            {
                Time.timeScale = 1f;
            }

            this.HidePopup(this.quitPopup);
        }

        public void ShowRestartPopup()
        {
            this.ShowPopup(this.restartPopup);
        }

        public void HideRestartPopup()
        {
            this.HidePopup(this.restartPopup);
        }

        public void ShowMoreItemPopup()
        {
            ShowPopup(moreItem);
        }

        public void HideMoreItemPopup()
        {
            HidePopup(moreItem);
        }
        public void OnClickButtonMoreItem()
        {
            TogglePopup(moreItem);
        }

        public void ShowUnitInfoPopup()
        {
            this.ShowPopup(this.unitInfomation);
        }

        public void HideUnitInfoPopup()
        {
            this.HidePopup(this.unitInfomation);
        }

        public void ShowShopPopup()
        {
            this.ShowPopup(this.shop);
        }

        public void HideShopPopup()
        {
            this.HidePopup(this.shop);
        }

        /// <summary>
        /// Returns the HUD to its start state; HideQuitPopup here also sets time back to 1 unless
        /// the game is paused.
        /// </summary>
        public void Reset()
        {
            this.HideMoreItemPopup();
            this.HideOptionPopup();
            this.HideQuitPopup();
            this.HideRestartPopup();

            this.endGameBoard.Hide();

            this.buttonPause.SetSprite(this.buttonPause.spritePause);
            this.buttonStartWave.SetActive(true);
        }

        public void ShowVictoryBoard(int star)
        {
            endGameBoard.Show();

            // numOfStar is read later by the star reveal, so it must be set before that coroutine
            // runs.
            endGameBoard.numOfStar = star;
            endGameBoard.myAnim.SetTrigger("victory");

            UISoundManager.Instance.PlaySFXUIVictory();
        }

        public void ShowDefeatBoard()
        {
            endGameBoard.Show();
            endGameBoard.myAnim.SetTrigger("defeat");

            UISoundManager.Instance.PlaySFXUIDefeat();
        }

        private void Update()
        {
            this.UpdateKeyBack();
        }

        private void UpdateKeyBack()
        {
            // With the option popup open, Escape closes quit, then restart, else presses the pause
            // button, which unpauses and hides the option popup. Without it, Escape closes quit,
            // restart, then shop, else during unpaused, unfinished play freezes time and shows the
            // quit popup.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (option.IsShow)
                {
                    if (quitPopup.IsShow)
                    {
                        this.HideQuitPopup();
                    }
                    else if (restartPopup.IsShow)
                    {
                        this.HideRestartPopup();
                    }
                    else
                    {
                        this.buttonPause.OnClick();
                    }
                }
                else
                {
                    if (quitPopup.IsShow)
                    {
                        this.HideQuitPopup();
                    }
                    else if (restartPopup.IsShow)
                    {
                        this.HideRestartPopup();
                    }
                    else if (shop.IsShow)
                    {
                        this.HideShopPopup();
                    }
                    else if (!Singleton<GameData>.Instance.IsGamePaused && !Singleton<GameData>.Instance.IsGameOver)
                    {
                        Time.timeScale = 0f;
                        // Time is frozen without setting the pause flag, so HideQuitPopup later
                        // resumes it.
                        this.ShowPopup(this.quitPopup);
                    }
                }
            }
        }
    }
}
