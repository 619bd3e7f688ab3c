/*
 * Holds the camera's current mode, one of four states, and exposes the last-awoken instance
 * statically.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public enum CAMERA_STATE
	{
		FREE,
		TARGET,
		SELECT,
		UI
	}

	public static CameraController Instance;

	public CAMERA_STATE cameraState;

	void Awake()
	{
		Instance = this;
	}
}
