/*
 * End-of-mission board that reveals earned stars and gems and runs the replay, next-mission and
 * home transitions. Each transition closes the cloud effect, waits one second, then restarts,
 * advances or loads the world map. The shared playing flag stops a second transition from starting
 * until the running one ends.
 */
using Constant;
using Gameplay;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGameBoard : BasePopup
{
    public int numOfStar;
    public GameObject[] stars;
    /// <summary>
    /// True while a transition coroutine runs; the quit and restart cancel buttons read it to
    /// refuse closing meanwhile.
    /// </summary>
    public bool playing;
	public ParticleSystem starEffect;
	public Text gemText;
    public ShopPopupController shop;
    public AudioSource[] soundStar;
    private void OnWinAnimFinish()
    {
        Timing.RunCoroutine(AddStar());
    }

    private void OnLoseAnimFinish()
    {
        gemText.text = GameplayManager.Instance.gemEarned.ToString();

    }

    /// <summary>
    /// Each star takes 0.5 s: shown and animated, effect moved onto it and fired 0.1 s later, then
    /// 0.4 s wait. With the 0.1 s lead, three stars take 1.6 s before the gem total appears.
    /// numOfStar must not exceed the lengths of stars or soundStar.
    /// </summary>
    private IEnumerator<float> AddStar()
    {
        yield return Timing.WaitForSeconds(.1f);

        for (var i = 0; i < numOfStar; i++)
        {
            stars[i].SetActive(true);
            stars[i].GetComponent<Animator>().SetTrigger("star_win");
            starEffect.transform.position = stars[i].transform.position;
            soundStar[i].Play();
            yield return Timing.WaitForSeconds(.1f);
            starEffect.Play();
            yield return Timing.WaitForSeconds(.4f);
        }
		gemText.text = GameplayManager.Instance.gemEarned.ToString();
	}

    private IEnumerator<float> CloseCloudAndReplay()
    {
        ChangeSceneEffect.Instance.CloseCloud();

        yield return Timing.WaitForSeconds(1f);

        GameplayManager.Instance.RestartMission();

        playing = false;
    }

    private IEnumerator<float> CloseCloudAndNextMission()
    {
        ChangeSceneEffect.Instance.CloseCloud();

        yield return Timing.WaitForSeconds(1f);

        GameplayManager.Instance.NextMission();

        playing = false;
    }

    private IEnumerator<float> CloseCloudAndGoHome()
    {
        ChangeSceneEffect.Instance.CloseCloud();

        // Coroutines tagged IESpawnEnemy are killed at once, before the one-second wait.
        Timing.KillCoroutines("IESpawnEnemy");

        yield return Timing.WaitForSeconds(1f);

        SceneManager.LoadScene(SceneName.WorldMap);

        // Restores normal time, since the quit popup can reach Home while Time.timeScale is 0.
        Time.timeScale = 1f;

        playing = false;
    }

    public void Replay()
    {
        if (!playing)
        {
            playing = true;
            Timing.RunCoroutine(CloseCloudAndReplay(), Segment.SlowUpdate);
        }
        UISoundManager.Instance.PlaySFXUIClick();
    }

    public void Home()
    {
        if (!playing)
        {
            playing = true;
            Timing.RunCoroutine(CloseCloudAndGoHome(), Segment.SlowUpdate);
        }
        UISoundManager.Instance.PlaySFXUIClick();
    }

    public void NextMission()
    {
        // Map ids 13 and above show the coming-soon popup instead; MapId 12 proceeds, 13 does not.
        // The click sound plays either way.
        if (Singleton<GameData>.Instance.MapId >= 13)
        {
            ApplicationEvent.Popup.ShowComingSoon.Invoke();
        }
        else if (!playing)
        {
            playing = true;
            Timing.RunCoroutine(CloseCloudAndNextMission(), Segment.SlowUpdate);
        }
        UISoundManager.Instance.PlaySFXUIClick();
    }

    public void Shop()
    {
        // false opens the shop without freezing time.
        shop.Show(false);
    }

    public void OnClickButtonRate()
    {
        Application.OpenURL(Link.Rate);
        UISoundManager.Instance.PlaySFXUIClick();
    }

    public void OnclickButtonVideo()
    {
        ManagerAdsInGame.controls.ShowUnityAds();
    }

    public override void Hide()
    {
        // Assumes stars holds at least three entries.
        for (var i = 0; i < 3; i++)
            stars[i].SetActive(false);
		gemText.text = string.Empty;
        base.Hide();
    }
}
