/*
 * Opens the Facebook page in its app, then after half a second falls back to the browser unless
 * the game lost focus in between, which shows the app opened.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu {
public class ButtonFacebookController : BaseButton
{
    private bool isLeaveApp;

    public override void OnClick()
    {
        base.OnClick();
        OpenFacebookPage();
        SingletonMonoBehaviour<UISoundManager>.Instance.PlaySFXUIClick();
    }

    void OpenFacebookPage()
    {
        isLeaveApp = false;
        Application.OpenURL("fb://page/" + Constant.Link.FacebookId);
        // Invoke looks up the method by name, so renaming OpenURLBrowzer silently disables the
        // browser fallback.
        Invoke("OpenURLBrowzer", 0.5f);
    }

    public void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            isLeaveApp = true;
        }

    }

    void OpenURLBrowzer()
    {
        if (!isLeaveApp)
        {
            Application.OpenURL("http://facebook.com/" + Constant.Link.FacebookId);
        }
    }


}
}
