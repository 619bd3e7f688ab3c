// Stand-in for More Effective Coroutines (MovementEffects): coroutines over IEnumerator<float>, whose yielded
// value is the segment time to resume at; run by a hidden runner kept across scenes and made again when gone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
	public enum Segment { Update, SlowUpdate }

	public class Timing : MonoBehaviour
	{
		class Routine
		{
			public IEnumerator<float> body;
			public Segment segment;
			public string tag;
			public double resumeAt;
			public Routine waitingFor;
			public bool done;
		}

		static Timing instance;
		static Routine running;
		readonly List<Routine> routines = new List<Routine>();
		double updateTime, slowTime; // Update: scaled game time; SlowUpdate: unscaled time

		static Timing Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("[Movement Effects]");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Timing>();
				}
				return instance;
			}
		}

		public static void RunCoroutine(IEnumerator<float> coroutine) { RunCoroutine(coroutine, Segment.Update, null); }
		public static void RunCoroutine(IEnumerator<float> coroutine, Segment segment) { RunCoroutine(coroutine, segment, null); }
		public static void RunCoroutine(IEnumerator<float> coroutine, string tag) { RunCoroutine(coroutine, Segment.Update, tag); }

		// The coroutine runs up to its first yield at once.
		public static void RunCoroutine(IEnumerator<float> coroutine, Segment segment, string tag)
		{
			Start(coroutine, segment, tag, true);
		}

		static Routine Start(IEnumerator<float> coroutine, Segment segment, string tag, bool now)
		{
			Routine r = new Routine { body = coroutine, segment = segment, tag = tag };
			Instance.routines.Add(r);
			if (now)
				Instance.Step(r);
			return r;
		}

		// The time, in the running coroutine's segment, that is the given seconds from now.
		public static float WaitForSeconds(float waitTime)
		{
			return (float)(Instance.Now(running != null ? running.segment : Segment.Update) + waitTime);
		}

		// Runs another coroutine in this one's segment; this one resumes once it is done.
		public static float WaitUntilDone(IEnumerator<float> newCoroutine, bool runImmediately)
		{
			Routine parent = running;
			Routine child = Start(newCoroutine, parent != null ? parent.segment : Segment.Update, null, runImmediately);
			if (parent != null && !child.done)
				parent.waitingFor = child;
			return float.NaN;
		}

		public static int KillCoroutines(string tag)
		{
			int n = 0;
			foreach (Routine r in Instance.routines)
			{
				if (!r.done && r.tag == tag)
				{
					r.done = true;
					n++;
				}
			}
			return n;
		}

		double Now(Segment segment)
		{
			return segment == Segment.SlowUpdate ? slowTime : updateTime;
		}

		void Step(Routine r)
		{
			Routine outer = running;
			running = r;
			try
			{
				if (!r.body.MoveNext())
					r.done = true;
				else if (!float.IsNaN(r.body.Current))
					r.resumeAt = r.body.Current;
			}
			catch (Exception e)
			{
				r.done = true;
				Debug.Log("MEC: coroutine stopped: " + e);
			}
			finally
			{
				running = outer;
			}
		}

		void Update()
		{
			updateTime += Time.deltaTime;
			slowTime += Time.unscaledDeltaTime;
			foreach (Routine r in routines.ToArray())
			{
				if (r.done)
					continue;
				if (r.waitingFor != null)
				{
					if (!r.waitingFor.done)
						continue;
					r.waitingFor = null;
				}
				if (Now(r.segment) + 1e-4 >= r.resumeAt)
					Step(r);
			}
			routines.RemoveAll(r => r.done);
		}
	}
}
