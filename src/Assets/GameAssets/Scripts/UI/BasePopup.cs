/*
 * Base for popups: Show and Hide switch the GameObject on or off and keep the isShow flag in step.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour
{
	public Animator myAnim;

	protected bool isShow;

	public bool IsShow
	{
		get { return isShow; }
		set { isShow = value; }
	}

	public virtual void Show()
	{
		isShow = true;
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		isShow = false;
		gameObject.SetActive(false);
	}
}
