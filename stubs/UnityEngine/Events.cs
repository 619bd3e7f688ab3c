// Stand-in for UnityEngine.Events (Unity engine): UnityAction and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		// Calls the listeners present when Invoke starts (so they may add or remove listeners meanwhile),
		// skipping one whose target is a destroyed Object: its scene is gone.
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				if (call.Target is Object o && o == null)
					continue;
				call();
			}
		}
	}
}
