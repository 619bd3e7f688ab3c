// Stand-in for DOTween (DG.Tweening): tweens of transforms and images over simulated time, ticked by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
	public enum UpdateType { Normal, Late, Fixed }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public class Tweener
	{
		internal UnityEngine.Object target;
		internal bool killed;
		internal float duration;
		internal bool speedBased;
		internal bool lookAt;
		internal Action startup;             // captures the start values on the first tick
		internal Action<float, float> apply; // (eased progress, linear progress)
		internal Action flip;                // for From: swaps the current and the end value
		internal TweenCallback<int> onWaypoint;
		bool started, independent;
		float elapsed;
		Ease ease = Ease.OutQuad;
		TweenCallback onComplete;

		internal Tweener(UnityEngine.Object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			TweenRunner.Tweens.Add(this);
		}

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetUpdate(bool isIndependentUpdate) { independent = isIndependentUpdate; return this; }
		/// <summary>
		/// The update type is ignored, and every tween still advances in the runner's Update. In
		/// DOTween, Late and Fixed tweens run in LateUpdate and FixedUpdate instead.
		/// </summary>
		public Tweener SetUpdate(UpdateType updateType, bool isIndependentUpdate) { independent = isIndependentUpdate; return this; }
		public Tweener SetSpeedBased() { speedBased = true; return this; }
		/// <summary>
		/// This only raises a flag and ignores all four arguments; DOPath then turns the target
		/// about z toward its current segment. DOTween instead orients the target toward a point
		/// lookAhead along the path.
		/// </summary>
		public Tweener SetLookAt(float lookAhead, Vector3? forwardDirection = null, Vector3? up = null, bool stableZRotation = false) { lookAt = true; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener OnWaypointChange(TweenCallback<int> action) { onWaypoint = action; return this; }

		public Tweener From()
		{
			if (flip != null)
				flip();
			return this;
		}

		internal void Complete()
		{
			Start();
			apply(1f, 1f);
			killed = true;
			if (onComplete != null)
				onComplete();
		}

		void Start()
		{
			if (started)
				return;
			started = true;
			startup();
		}

		internal void Tick()
		{
			if (target == null)
			{
				killed = true;
				return;
			}
			Start();
			elapsed += independent ? Time.unscaledDeltaTime : Time.deltaTime;
			float r = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
			if (r >= 1f)
				Complete();
			else
				apply(Evaluate(r), r);
		}

		float Evaluate(float r)
		{
			switch (ease)
			{
				case Ease.Linear: return r;
				case Ease.InQuad: return r * r;
				case Ease.InOutQuad: return r < 0.5f ? 2f * r * r : 1f - 2f * (1f - r) * (1f - r);
				default: return 1f - (1f - r) * (1f - r);
			}
		}

		internal static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			Vector3 start = Vector3.zero;
			Tweener t = new Tweener(target, duration);
			t.startup = () => start = get();
			t.apply = (p, r) => set(Vector3.LerpUnclamped(start, end, p));
			t.flip = () => { Vector3 now = get(); set(end); end = now; };
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.To(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return Tweener.To(target, () => new Vector3(target.fillAmount, 0f, 0f), v => target.fillAmount = v.x, new Vector3(endValue, 0f, 0f), duration);
		}

		// Moves to endValue while jumping numJumps times jumpPower high.
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			Vector3 start = Vector3.zero;
			Tweener t = new Tweener(target, duration);
			t.startup = () => start = target.position;
			t.apply = (p, r) =>
			{
				float f = r * numJumps;
				f -= (float)Math.Floor(f);
				if (r >= 1f)
					f = 0f;
				target.position = Vector3.LerpUnclamped(start, endValue, p) + Vector3.up * (jumpPower * 4f * f * (1f - f));
			};
			return t;
		}

		// Moves from the current position through the waypoints, at constant speed along the path;
		// duration is a speed (units a second) once SetSpeedBased is set.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
		{
			Vector3[] wps = (Vector3[])path.Clone();
			List<Vector3> pts = new List<Vector3>();
			List<float> lengths = new List<float>();
			List<int> owner = new List<int>();
			int waypoint = -1;
			Tweener t = new Tweener(target, duration);
			t.startup = () =>
			{
				List<Vector3> all = new List<Vector3> { target.position };
				all.AddRange(wps);
				int steps = pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
				pts.Add(all[0]);
				lengths.Add(0f);
				owner.Add(0);
				for (int i = 0; i < all.Count - 1; i++)
				{
					Vector3 p0 = all[Math.Max(0, i - 1)], p1 = all[i], p2 = all[i + 1], p3 = all[Math.Min(all.Count - 1, i + 2)];
					if ((p2 - p1).sqrMagnitude == 0f)
						continue;
					for (int s = 1; s <= steps; s++)
					{
						float u = (float)s / steps;
						Vector3 q = steps == 1 ? p2 : 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
						lengths.Add(lengths[lengths.Count - 1] + (q - pts[pts.Count - 1]).magnitude);
						pts.Add(q);
						owner.Add(s == steps ? i + 1 : i);
					}
				}
				if (pts.Count == 1)
				{
					pts.Add(all[0]);
					lengths.Add(0f);
					owner.Add(all.Count - 1);
				}
				if (t.speedBased)
					t.duration = duration > 0f ? lengths[lengths.Count - 1] / duration : 0f;
			};
			t.apply = (p, r) =>
			{
				float d = p * lengths[lengths.Count - 1];
				int k = 1;
				while (k < pts.Count - 1 && lengths[k] < d)
					k++;
				float seg = lengths[k] - lengths[k - 1];
				Vector3 dir = pts[k] - pts[k - 1];
				target.position = seg > 0f ? pts[k - 1] + dir * ((d - lengths[k - 1]) / seg) : pts[k];
				if (t.lookAt && dir.sqrMagnitude > 0f)
					target.rotation = Quaternion.Euler(0f, 0f, (float)(Math.Atan2(dir.y, dir.x) * 180.0 / Math.PI));
				int reached = lengths[k] <= d ? owner[k] : owner[k - 1];
				if (p <= 0f)
					reached = 0;
				while (waypoint < reached)
				{
					waypoint++;
					if (t.onWaypoint != null)
						t.onWaypoint(waypoint);
				}
			};
			return t;
		}

		// Kills the tweens of this target, first completing them if asked.
		public static int DOKill(this Component target, bool complete = false)
		{
			int n = 0;
			foreach (Tweener t in TweenRunner.Tweens.ToArray())
			{
				if (t.killed || !ReferenceEquals(t.target, target))
					continue;
				n++;
				if (complete)
					t.Complete();
				t.killed = true;
			}
			return n;
		}
	}

	// Ticks the live tweens once a frame; kept across scenes, made again when gone.
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner current;
		readonly List<Tweener> tweens = new List<Tweener>();

		internal static List<Tweener> Tweens
		{
			get
			{
				if (current == null)
				{
					GameObject go = new GameObject("[DOTween]");
					DontDestroyOnLoad(go);
					current = go.AddComponent<TweenRunner>();
				}
				return current.tweens;
			}
		}

		void Update()
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.killed)
					continue;
				try
				{
					t.Tick();
				}
				catch (Exception e)
				{
					t.killed = true;
					Debug.Log("DOTween: tween stopped: " + e);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}
	}
}
