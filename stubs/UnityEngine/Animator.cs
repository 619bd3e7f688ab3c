// Stand-in for UnityEngine (Unity engine): Animator. States are names; the host gives a state its clip's animation
// events (AddEvent) and maps triggers to states (AddTransition); the animator sends the events to its GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal,
		UnscaledTime = 2
	}

	public class Animator : Behaviour
	{
		class ClipEvent
		{
			public string state, function;
			public float time;
			public object arg;
		}

		static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
		readonly List<ClipEvent> events = new List<ClipEvent>();
		readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		readonly List<ClipEvent> sent = new List<ClipEvent>();
		float clock;

		public float speed = 1f;
		public AnimatorUpdateMode updateMode;

		public string CurrentState { get; private set; }

		public void AddEvent(string state, float time, string function, object arg = null)
		{
			events.Add(new ClipEvent { state = state, time = time, function = function, arg = arg });
		}

		public void AddTransition(string trigger, string state) { transitions[trigger] = state; }

		// Starts the state from its beginning; each of its events is sent once.
		public void Play(string stateName)
		{
			CurrentState = stateName;
			clock = 0f;
			sent.Clear();
		}

		public void SetTrigger(string name) { Play(transitions.TryGetValue(name, out string state) ? state : name); }

		public void SetTrigger(int id) { SetTrigger(hashes.TryGetValue(id, out string name) ? name : id.ToString()); }

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name)
				h = unchecked(h * 31 + c);
			hashes[h] = name;
			return h;
		}

		// Each frame of an active animator: its clock goes on by deltaTime (unscaled in UnscaledTime mode) * speed.
		internal void Tick()
		{
			if (CurrentState == null)
				return;
			clock += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			string state = CurrentState;
			foreach (ClipEvent e in events.ToArray())
				if (e.state == state && e.time <= clock && !sent.Contains(e) && CurrentState == state)
				{
					sent.Add(e);
					gameObject.SendMessage(e.function, e.arg);
				}
		}

		// Unity puts a disabled animator back to its default state.
		void OnDisable()
		{
			CurrentState = null;
			sent.Clear();
		}
	}
}
