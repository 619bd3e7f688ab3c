/*
 * Base for towers with a tap option panel: ShowOption opens the panel at the tower with a 0.2 s
 * pop-in scale that runs on unscaled time, and subclasses fill in OnSelectOption and OnMakeAction.
 */
using UnityEngine;
using DG.Tweening;

public class MainTower : Unit.Tower.BaseTower
{
	public Sprite[] optionSprite;
	public Sprite[] activeOptionSprite;

	public virtual void ShowOption(TowerOption t)
	{
		CameraController.Instance.cameraState = CameraController.CAMERA_STATE.SELECT;

		t.Init ();
		t.transform.position = transform.position;
		t.transform.localScale = new Vector3 (0f, 0f, 0f);
		t.transform.DOKill (false);
		t.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.2f).SetUpdate (UpdateType.Normal, true);
		t.PlaceDesBoard ();
	}

	public virtual void OnSelectOption(int id)
	{
		
	}

	public virtual void OnMakeAction(int id)
	{

	}
}
