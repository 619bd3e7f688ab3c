// Stand-in for UnityEngine (Unity engine): 2D trigger physics (Physics2D layer matrix, Collider2D, CircleCollider2D,
// BoxCollider2D) and LayerMask names. The frame loop sends OnTriggerEnter2D/OnTriggerExit2D (see EngineHost).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		internal static readonly HashSet<int> ignored = new HashSet<int>();

		internal static int Pair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				ignored.Add(Pair(layer1, layer2));
			else
				ignored.Remove(Pair(layer1, layer2));
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> p in EngineHost.layerNames)
				if (p.Value == layerName)
					return p.Key;
			return -1;
		}

		public static string LayerToName(int layer) { return EngineHost.layerNames.TryGetValue(layer, out string n) ? n : ""; }
	}

	// Shapes lie in the XY plane at the object's position, sized by its lossy scale; rotation is not applied.
	internal struct Shape
	{
		internal Vector2 centre, half;     // a circle's radius is half.x
		internal bool circle;

		internal bool Contains(Vector2 p)
		{
			return circle ? (p - centre).sqrMagnitude <= half.x * half.x : Math.Abs(p.x - centre.x) <= half.x && Math.Abs(p.y - centre.y) <= half.y;
		}

		internal static bool Overlap(Shape a, Shape b)
		{
			if (!a.circle && b.circle)
				return Overlap(b, a);
			if (!a.circle)
				return Math.Abs(a.centre.x - b.centre.x) < a.half.x + b.half.x && Math.Abs(a.centre.y - b.centre.y) < a.half.y + b.half.y;
			float r = b.circle ? a.half.x + b.half.x : a.half.x;
			Vector2 d = a.centre - (b.circle ? b.centre : new Vector2(Mathf.Clamp(a.centre.x, b.centre.x - b.half.x, b.centre.x + b.half.x), Mathf.Clamp(a.centre.y, b.centre.y - b.half.y, b.centre.y + b.half.y)));
			return d.sqrMagnitude < r * r;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>
		/// No offset is added: the shape is centred on the transform, whereas Unity's Collider2D
		/// shifts it by its offset field.
		/// </summary>
		internal abstract Shape Shape();
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape { centre = transform.position, half = new Vector2(radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), 0f), circle = true };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape { centre = transform.position, half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f };
		}
	}
}
