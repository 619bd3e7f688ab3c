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
					Vector3 m1 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					m1.z = m1.y/10;
					transform.position = m1;
					Gameplay.ActionDescription.Instance.Hide ();
					myAnim.Play ("flag_set");
					myTower.Rally (m1);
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
