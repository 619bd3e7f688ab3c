/*
 * Button that raises the game services event to show achievements after the base click handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAchievementController : BaseButton
{
    public override void OnClick()
    {
        base.OnClick();
        ApplicationEvent.GameServices.ShowAchievement.Invoke();
    }
}
