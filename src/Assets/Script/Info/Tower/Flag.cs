/*
 * Rally flag for AutobotTower: in the TARGET camera state a touch start moves the flag to the
 * touched point, rallies the tower's sentinels there and hides the flag 3 s later; a touch end
 * restores the FREE camera.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
	public AutobotTower myTower;
	public Animator myAnim;

	void Update()
	{
		if (CameraController.Instance.cameraState == CameraController.CAMERA_STATE.TARGET) {
			if (Input.touchCount > 0) {
				if (Input.touches [0].phase == TouchPhase.Began) {
					Vector3 touchPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					// Depth follows height: y 5 gives z 0.5.
					touchPoint.z = touchPoint.y/10;
					transform.position = touchPoint;
					Gameplay.ActionDescription.Instance.Hide ();
					myAnim.Play ("flag_set");
					myTower.Rally (touchPoint);
					Invoke ("Hide", 3f);
				}

				if (Input.touches [0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
					CameraController.Instance.cameraState = CameraController.CAMERA_STATE.FREE;
				}

			}
		}
	}

	void Hide()
	{
		gameObject.SetActive (false);
	}
}
