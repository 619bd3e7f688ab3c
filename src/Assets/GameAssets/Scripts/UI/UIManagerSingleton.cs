/*
 * Singleton base for UI managers; TogglePopup reads the popup's IsShow flag to choose between Hide
 * and Show.
 */
using UnityEngine;

public class UIManagerSingleton<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
	public void ShowPopup(BasePopup popup)
	{
		popup.Show();
	}

	public void HidePopup(BasePopup popup)
	{
		popup.Hide();
	}

	public void TogglePopup(BasePopup popup)
	{
		if (popup.IsShow)
		{
			HidePopup(popup);
		}
		else
		{
			ShowPopup(popup);
		}
	}
}
