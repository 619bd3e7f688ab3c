// Stand-in for UnityEngine (Unity engine): renderers, ParticleSystem and the assets they draw (Sprite, Texture2D, Material).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
	}

	// A blank sprite serves as a placeholder: the port draws nothing. rect: its size in pixels.
	public class Sprite : Object
	{
		public Rect rect;
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class LineRenderer : Renderer
	{
		// Two points to start with, as a new LineRenderer has in Unity.
		public readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

		public void SetVertexCount(int count)
		{
			while (positions.Count > count)
				positions.RemoveAt(positions.Count - 1);
			while (positions.Count < count)
				positions.Add(Vector3.zero);
		}

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
