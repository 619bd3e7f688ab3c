// Stand-in for UnityEngine (Unity engine): Transform and RectTransform (a hierarchy of local positions,
// rotations and scales; world values composed through the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		// A child by name, or a path of names ("a/b") down the hierarchy.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.Find(c => c.go.name == part)) == null)
					return null;
			return t;
		}

		// A parent change that makes the object active or inactive in the hierarchy runs its OnEnable/OnDisable.
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == parentTransform)
				return;
			for (Transform t = p; t != null; t = t.parentTransform)
				if (t == this)
					throw new InvalidOperationException("A transform cannot be its own ancestor");
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.RemoveAll(t => (object)t == this);
			parentTransform = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			if (was != go.activeInHierarchy)
				EngineHost.ActiveChanged(go, !was);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// World values multiply scales componentwise (lossyScale) and apply only the parent's
		/// rotation. Under a rotated child of an unevenly scaled parent, these values can differ
		/// from Unity's, which composes full transform matrices.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos); }
			set
			{
				if (parentTransform == null)
				{
					localPos = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPos = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		// The same place in the hierarchy, as a RectTransform (AddComponent<RectTransform>()).
		internal RectTransform BecomeRect()
		{
			RectTransform r = new RectTransform { go = go, parentTransform = parentTransform, children = children, localPos = localPos, localRot = localRot, scale = scale };
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(this)] = r;
			foreach (Transform c in children)
				c.parentTransform = r;
			go.components[go.components.IndexOf(this)] = r;
			destroyed = true;
			return r;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
