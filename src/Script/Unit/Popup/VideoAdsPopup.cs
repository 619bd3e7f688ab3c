/*
 * OK hides the popup, then fires closePopup, a static event shared by every instance.
 */
using UnityEngine.Events;

public class VideoAdsPopup : BasePopup
{
	public static UnityEvent closePopup = new UnityEvent();

	public void OnClickOK()
	{
		Hide();
		closePopup.Invoke();
	}
}
