/*
 * Handles a main-tower function button that needs two presses. While not selected, the first press
 * shows the confirm sprite and reports the selection, and the second applies the change. While
 * selected, every press only reports the selection. Enabling the button clears the confirm state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTowerFunction : MonoBehaviour {

	public bool isConfirm = false;
	public bool isSelected = false;
	public Image icon;
	public Sprite confirmImage;
	public Sprite OriginImage;
	public Sprite SelectedImage;
	public Button myButton;
	public int id;

	void OnEnable()
	{
		isConfirm = false;
		icon.sprite = OriginImage;
	}
	public void OnPressed()
	{
		if(!isSelected)
		{
		if(!isConfirm)
		{
			isConfirm = true;
			icon.sprite = confirmImage;
			TowerOption.instance.OnSelectMainTowerFunction(id);
		}
		else
		{
			TowerOption.instance.ChangeMainTowerFunction(id);
		}
		}
		else TowerOption.instance.OnSelectMainTowerFunction(id);
	}
}
