/*
 * Popup opened by the coming-soon event, which moves it to the origin. OK moves it back to y 2000.
 */
using UnityEngine;

public class ComingSoonPopup : BasePopup
{
	Vector3 originPos = new Vector3(0, 2000, 0);

	void Start()
	{
		ApplicationEvent.Popup.ShowComingSoon.AddListener(HandeShowPopup);
	}

	void HandeShowPopup()
	{
		transform.position = Vector3.zero;
		IsShow = true;
	}

	public void OnClickOK()
	{
		transform.position = originPos;
		IsShow = false;
		UISoundManager.Instance.PlaySFXUIPopupClose();
	}
}
