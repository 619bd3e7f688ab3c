/*
 * Handles the start button: a click, ignored while the clouds are closing, triggers the button's
 * "click" animation and a confirm sound. LoadWorldMap closes the clouds and waits one second on
 * the SlowUpdate segment before asking MainMenuManager to load the world map.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;

namespace MainMenu
{
    public class ButtonStartController : BaseButton
    {

        public override void OnClick()
        {
            if (!SingletonMonoBehaviour <ChangeSceneEffect>.Instance.isCLosing)
            {
                base.OnClick();
                this.GetComponent<Animator>().SetTrigger("click");

                SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIConfirm();
            }
            
        }

        public void LoadWorldMap()
        {
            Timing.RunCoroutine(IELoadWorldMap(), Segment.SlowUpdate);
        }

        System.Collections.Generic.IEnumerator<float> IELoadWorldMap()
        {
            SingletonMonoBehaviour<ChangeSceneEffect>.Instance.CloseCloud();
            yield return Timing.WaitForSeconds(1f);
            SingletonMonoBehaviour<MainMenuManager>.Instance.LoadWorldMap();
        }
    }

}
