// Stand-in for UnityEngine (Unity engine): Camera, an orthographic view centred on its position, orthographicSize
// world units from centre to top, Screen.width / Screen.height wide.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		// The enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Component c in EngineHost.components)
					if (c is Camera cam && !c.destroyed && cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
						return cam;
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth, c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width, ((position.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, position.z - c.z);
		}
	}
}
