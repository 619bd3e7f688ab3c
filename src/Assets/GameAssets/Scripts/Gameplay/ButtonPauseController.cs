/*
 * Pause button that flips the shared GameData pause flag on every click and keeps the sprite,
 * option popup and Time.timeScale in step with it. Paused shows the resume sprite and the popup
 * with time frozen. Unpaused restores time 1, the pause sprite and hides the popup.
 */
namespace Gameplay
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonPauseController : BaseButton
    {
        public Sprite spritePause;

        public Sprite spriteResume;

        private Image image;

        /// <summary>
        /// image is assigned only here, so SetSprite needs Start to have run first.
        /// </summary>
        private void Start()
        {
            this.image = GetComponent<Image>();
        }

        public override void OnClick()
        {
            base.OnClick();

            Singleton<GameData>.Instance.IsGamePaused = !Singleton<GameData>.Instance.IsGamePaused;
            bool isGamePaused = Singleton<GameData>.Instance.IsGamePaused;

            if (isGamePaused)
            {
                image.sprite = spriteResume;

                UIManagerSingleton<UIManager>.Instance.ShowOptionPopup();

                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;

                image.sprite = spritePause;

                UIManagerSingleton<UIManager>.Instance.HideOptionPopup();
            }

            UISoundManager.Instance.PlaySFXUIClick();
        }

        public void SetSprite(Sprite s)
        {
            this.image.sprite = s;
        }
    }
}
