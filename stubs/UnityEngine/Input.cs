// Stand-in for UnityEngine (Unity engine): Input, KeyCode, Touch, TouchPhase. The host sets the state of a frame:
// a key pressed (EngineHost.PressKey) is down during the next frame and up the frame after; a tap
// (EngineHost.Tap) is a touch and a press of mouse button 0 in one frame, their release in the next.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		R = 114,
		W = 119,
		X = 120
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		/// <summary>
		/// Only the phase is kept here; Unity's Touch also carries position, fingerId and more.
		/// </summary>
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
		static List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
		internal static int tap;     // 1: asked for, 2: pressed this frame, 3: released this frame
		internal static Vector2 tapPoint;

		public static Vector3 mousePosition { get; private set; }

		internal static void Reset()
		{
			queuedKeys.Clear();
			down.Clear();
			up.Clear();
			tap = 0;
			mousePosition = Vector3.zero;
		}

		internal static void NextFrame()
		{
			up = down;
			down = new List<KeyCode>(queuedKeys);
			queuedKeys.Clear();
			tap = tap == 1 ? 2 : tap == 2 ? 3 : 0;
			if (tap == 2)
				mousePosition = tapPoint;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && tap == 2; }
		public static bool GetMouseButton(int button) { return button == 0 && tap == 2; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && tap == 3; }
		public static int touchCount { get { return tap >= 2 ? 1 : 0; } }

		public static Touch[] touches
		{
			get { return tap >= 2 ? new[] { new Touch { phase = tap == 2 ? TouchPhase.Began : TouchPhase.Ended } } : new Touch[0]; }
		}
	}
}
