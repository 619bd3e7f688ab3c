/*
 * Button that raises the game services event to show the leaderboard.
 */
using UnityEngine;

public class ButtonLeaderboardController : BaseButton 
{
    public override void OnClick()
    {
        base.OnClick();
        ApplicationEvent.GameServices.ShowLeaderboard.Invoke();
    }
}
