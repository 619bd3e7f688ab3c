// Stand-in for UnityEngine.UI (Unity UI): Graphic, Text, Image, Selectable, Button, GraphicRaycaster; and
// UnityEngine.Canvas, RenderMode, RectTransformUtility (screen rectangles of RectTransforms).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
	}

	public static class RectTransformUtility
	{
		// A RectTransform's rectangle is centred on its position, sizeDelta * lossyScale in size. Under a
		// WorldSpace Canvas it lies in world units, and the screen point is mapped to the world through cam
		// (else the canvas's worldCamera, else Camera.main); otherwise it lies in screen pixels and cam is not needed.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
		{
			if (rect == null)
				return false;
			Vector2 p = screenPoint;
			Canvas canvas = CanvasOf(rect.transform);
			if (canvas != null && canvas.renderMode == RenderMode.WorldSpace)
			{
				Camera c = cam != null ? cam : canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
				p = c.ScreenToWorldPoint(screenPoint);
			}
			Vector2 centre = rect.position;
			Vector3 s = rect.lossyScale;
			Vector2 half = new Vector2(Mathf.Abs(rect.sizeDelta.x * s.x), Mathf.Abs(rect.sizeDelta.y * s.y)) / 2f;
			return p.x >= centre.x - half.x && p.x <= centre.x + half.x && p.y >= centre.y - half.y && p.y <= centre.y + half.y;
		}

		static Canvas CanvasOf(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null)
					return c;
			}
			return null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		// Sizes the RectTransform to the sprite's own pixel size.
		public void SetNativeSize()
		{
			RectTransform rt = transform as RectTransform;
			if (sprite != null && rt != null)
				rt.sizeDelta = sprite.rect.size;
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// The target graphic, which Unity sets to the object's own Graphic when the component is added.
		public Image image { get { return GetComponent<Graphic>() as Image; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A tap on the button: runs onClick while it is active, enabled and interactable.
		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
				onClick.Invoke();
		}
	}

	public class GraphicRaycaster : MonoBehaviour
	{
		// Every active, enabled Graphic of this canvas under the point, topmost (drawn last) first.
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Graphic[] all = GetComponentsInChildren<Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				Graphic g = all[i];
				if (g.isActiveAndEnabled && RectTransformUtility.RectangleContainsScreenPoint(g.transform as RectTransform, eventData.position))
					resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
			}
		}
	}
}
