// Stand-in for the Unity player (Unity engine): the simulated frame loop, life cycle, scenes, prefabs, Instantiate
// and destruction; EngineHost is the console host's handle on it (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();     // every GameObject, assets too
		internal static readonly List<Component> components = new List<Component>();    // scene components
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static bool assetMode;
		static int suspend;
		static readonly List<Component> pending = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<int, string> layerNames = new Dictionary<int, string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<KeyValuePair<Collider2D, Collider2D>> contacts = new List<KeyValuePair<Collider2D, Collider2D>>();
		static string activeScene, pendingScene;

		public static string ActiveScene { get { return activeScene; } }
		public static bool QuitRequested { get; private set; }

		public static void Reset(string persistentDataPath, int seed = 0)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			timers.Clear();
			pending.Clear();
			destroys.Clear();
			scenes.Clear();
			prefabs.Clear();
			layerNames.Clear();
			contacts.Clear();
			Physics2D.ignored.Clear();
			activeScene = pendingScene = null;
			suspend = 0;
			assetMode = false;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.targetFrameRate = -1;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
			Random.InitState(seed);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (!go.asset && !go.destroyed && go.tr.parentTransform == null && !go.keep)
					DestroyNow(go);
			Compact();
			activeScene = name;
			suspend++;
			try
			{
				build();
			}
			finally
			{
				suspend--;
			}
			Flush();
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			GameObject root = Asset(() =>
			{
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(go);
				return go;
			});
			prefabs[path] = root;
			return root;
		}

		public static T Asset<T>(Func<T> build)
		{
			bool was = assetMode;
			assetMode = true;
			try
			{
				return build();
			}
			finally
			{
				assetMode = was;
			}
		}

		public static void SetLayerName(int layer, string name) { layerNames[layer] = name; }

		public static void PressKey(KeyCode key) { Input.queuedKeys.Add(key); }

		public static void Tap(Vector2 screenPoint)
		{
			Input.tapPoint = screenPoint;
			Input.tap = 1;
			Step();
			Step();
		}

		public static void Quit()
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c.awoken && c.go.activeInHierarchy)
				{
					Call(c, "OnApplicationFocus", false);
					Call(c, "OnApplicationQuit");
				}
			QuitRequested = true;
		}

		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			do
				Step();
			while (Time.unscaledTime < end - 1e-4f && !QuitRequested);
		}

		// One frame: time, input, Start (also for what those Starts create), OnMouseDown, Update, Invoke timers, LateUpdate, triggers, animation
		// events, the frame's destructions, then a scene load asked for during it.
		public static void Step()
		{
			Time.Advance();
			Input.NextFrame();
			for (bool any = true; any;)
			{
				any = false;
				foreach (Component c in components.ToArray())
					if (!c.started && c.awoken && Running(c))
					{
						c.started = any = true;
						Call(c, "Start");
					}
			}
			if (Input.tap == 2)
				MouseDown();
			Each("Update");
			RunTimers();
			Each("LateUpdate");
			// Trigger messages come after LateUpdate here, whereas Unity delivers them in its
			// physics step, before Update.
			Triggers();
			// Animation events fire after LateUpdate here, whereas Unity's animation update runs
			// between Update and LateUpdate.
			foreach (Component c in components.ToArray())
				if (c is Animator a && Running(a))
					a.Tick();
			List<KeyValuePair<Object, float>> due = destroys.Where(d => d.Value <= Time.time).ToList();
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
				DestroyNow(d.Key);
			Compact();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		static void Each(string method)
		{
			foreach (Component c in components.ToArray())
				if (c.started && Running(c))
					Call(c, method);
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			timers.RemoveAll(t => t.owner.destroyed);
		}

		// Alive, active, enabled and not waiting for its destruction.
		static bool Running(Component c)
		{
			if (c.destroyed || c.doomed || !c.go.activeInHierarchy || c is Behaviour b && !b.enabled)
				return false;
			for (Transform t = c.go.tr; t != null; t = t.parentTransform)
				if (t.go.doomed)
					return false;
			return true;
		}

		// ---- life cycle ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (c.go.asset)
				return;
			components.Add(c);
			if (suspend > 0)
				pending.Add(c);
			else
				Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy)
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (!c.destroyed && !c.onEnabled && !(c is Behaviour b && !b.enabled) && c.go.activeInHierarchy)
			{
				c.onEnabled = true;
				Call(c, "OnEnable");
			}
		}

		static void Sleep(Component c)
		{
			if (!c.onEnabled)
				return;
			c.onEnabled = false;
			Call(c, "OnDisable");
		}

		static void Flush()
		{
			if (suspend > 0)
				return;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list)
				Wake(c);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.tr.children.ToArray())
				Subtree(child.go, into);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.asset)
				return;
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
				{
					if (!nowActive)
						Sleep(c);
					else if (suspend > 0)
						pending.Add(c);
					else
						Wake(c);
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || b.go.asset || b.destroyed)
				return;
			if (!b.enabled)
				Sleep(b);
			else if (suspend > 0)
				pending.Add(b);
			else
				Wake(b);
		}

		// Finds the method by name on the object's own type first, then its base types, private ones included.
		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			methods[(type, name)] = found;
			return found;
		}

		// Calls the method if the component has one, passing arg when it takes a parameter. An exception is
		// reported and the frame goes on, as in Unity.
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (Exception e) when (e is TargetInvocationException || e is ArgumentException)
			{
				Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + (e.InnerException ?? e));
			}
			return true;
		}

		// ---- Invoke ----

		internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate)
		{
			if (!owner.go.asset)
				timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		static void RunTimers()
		{
			foreach (Timer t in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
			{
				if (!timers.Contains(t))
					continue;
				if (t.rate > 0f)
					t.due += t.rate;
				else
					timers.Remove(t);
				if (!t.owner.destroyed && !Call(t.owner, t.method))
					Console.Error.WriteLine("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f)
				obj.doomed = true;
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			// Destroying a Transform is silently ignored here, whereas Unity refuses it and logs
			// an error.
			if (o is Transform)
				return;
			List<Component> comps = new List<Component>();
			List<GameObject> all = new List<GameObject>();
			if (o is GameObject go)
			{
				Subtree(go, all);
				foreach (GameObject g in all)
					comps.AddRange(g.components);
			}
			else if (o is Component one)
				comps.Add(one);
			foreach (Component c in comps)
				if (c is Collider2D col)
					ExitContacts(col);
			foreach (Component c in comps)
				Sleep(c);
			foreach (Component c in comps)
				if (c.awoken)
					Call(c, "OnDestroy");
			if (o is GameObject root && root.tr.parentTransform != null)
				root.tr.parentTransform.children.RemoveAll(t => (object)t == root.tr);
			else if (o is Component)
				comps[0].go.components.RemoveAll(c => (object)c == o);
			foreach (Component c in comps)
				c.destroyed = true;
			foreach (GameObject g in all)
				g.destroyed = true;
			o.destroyed = true;
		}

		// ---- 2D triggers ----

		static long Key(Collider2D a, Collider2D b) { return ((long)a.instanceId << 32) | (uint)b.instanceId; }

		static void Triggers()
		{
			List<Collider2D> cols = new List<Collider2D>();
			foreach (Component c in components)
				if (c is Collider2D col && col.enabled && !col.destroyed && col.go.activeInHierarchy)
					cols.Add(col);
			Shape[] shapes = cols.Select(c => c.Shape()).ToArray();
			List<KeyValuePair<Collider2D, Collider2D>> now = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					// Any overlapping pair on different objects and non-ignored layers gets
					// OnTriggerEnter2D and OnTriggerExit2D, with no Rigidbody2D or isTrigger
					// check. Unity needs a Rigidbody2D on one of them and sends collision messages
					// for non-trigger pairs.
					if (Shape.Overlap(shapes[i], shapes[j]) && (object)a.go != b.go && !Physics2D.ignored.Contains(Physics2D.Pair(a.go.layer, b.go.layer)))
						now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			List<KeyValuePair<Collider2D, Collider2D>> old = contacts;
			contacts = now;
			HashSet<long> was = new HashSet<long>(old.Select(p => Key(p.Key, p.Value)));
			HashSet<long> still = new HashSet<long>(now.Select(p => Key(p.Key, p.Value)));
			foreach (KeyValuePair<Collider2D, Collider2D> p in old)
				if (!still.Contains(Key(p.Key, p.Value)))
					DeliverToBoth(p, "OnTriggerExit2D");
			foreach (KeyValuePair<Collider2D, Collider2D> p in now)
				if (!was.Contains(Key(p.Key, p.Value)))
					DeliverToBoth(p, "OnTriggerEnter2D");
		}

		static void ExitContacts(Collider2D col)
		{
			foreach (KeyValuePair<Collider2D, Collider2D> p in contacts.ToArray())
				if ((object)p.Key == col || (object)p.Value == col)
				{
					contacts.Remove(p);
					DeliverToBoth(p, "OnTriggerExit2D");
				}
		}

		static void DeliverToBoth(KeyValuePair<Collider2D, Collider2D> p, string message)
		{
			Deliver(p.Key.go, message, p.Value);
			Deliver(p.Value.go, message, p.Key);
		}

		static void Deliver(GameObject go, string message, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed)
					Call(c, message, arg);
		}

		static void MouseDown()
		{
			Camera cam = Camera.main;
			Vector2 p = cam != null ? (Vector2)cam.ScreenToWorldPoint(Input.mousePosition) : (Vector2)Input.mousePosition;
			foreach (Component c in components.ToArray())
				if (c is Collider2D col && Running(col) && col.Shape().Contains(p))
					Deliver(col.go, "OnMouseDown", null);
		}

		// ---- Instantiate ----

		// Clones the whole hierarchy: same types (field initialisers run), serialised fields copied (every field
		// of the engine's own components), lists and arrays copied, references into the hierarchy pointed at the
		// clones. The clone's Awake/OnEnable run once it is complete (unless inside a scene or asset build).
		internal static Object Clone(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null)
				return (Object)CopyInto(original, Activator.CreateInstance(original.GetType(), true), map, true);
			suspend++;
			try
			{
				GameObject root = CloneTree(source, map);
				foreach (KeyValuePair<object, object> p in map.ToArray())
					if (p.Key is Component c)
						CopyInto(c, p.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
				root.name = source.name + "(Clone)";
				if (source.tr.parentTransform != null)
				{
					root.tr.position = source.tr.position;
					root.tr.rotation = source.tr.rotation;
					root.tr.localScale = source.tr.lossyScale;
				}
			}
			finally
			{
				suspend--;
			}
			Flush();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			if (source.tr is RectTransform)
				go.tr = go.tr.BecomeRect();
			map[source] = go;
			map[source.tr] = go.tr;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					Added(c);
			foreach (Transform child in source.tr.children)
			{
				GameObject g = CloneTree(child.go, map);
				g.tr.parentTransform = go.tr;
				go.tr.children.Add(g.tr);
			}
			return go;
		}

		static readonly object Skip = new object();

		// Copies the fields of from into to, up to (not including) Component's and Object's own fields.
		static object CopyInto(object from, object to, Dictionary<object, object> map, bool all)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool every = all || t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !every && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField))))
						continue;
					object v = CopyValue(f.GetValue(from), map, every);
					if (v != Skip)
						f.SetValue(to, v);
				}
			}
			return to;
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool every)
		{
			// A null field stays null in the clone, whereas Unity's serialiser turns a null array
			// or [Serializable] class field into an empty array or a fresh instance.
			if (v == null)
				return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == typeof(Object).Assembly && t.IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object m) ? m : o;
			if (map.TryGetValue(v, out object done))
				return done;
			if (v is Delegate d)
				return every ? Retarget(d, map) : Skip;
			if (v is Array && t.GetElementType().IsPrimitive)
				return ((Array)v).Clone();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++)
					n.SetValue(Unskip(CopyValue(a.GetValue(i), map, every)), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v)
					n.Add(Unskip(CopyValue(e, map, every)));
				return n;
			}
			bool stub = t.Assembly == typeof(Object).Assembly;
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute)) || stub)
			{
				object n = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				if (!t.IsValueType)
					map[v] = n;
				return CopyInto(v, n, map, stub || every && !t.IsDefined(typeof(SerializableAttribute)));
			}
			return every ? v : Skip;
		}

		static object Unskip(object v) { return v == Skip ? null : v; }

		// A delegate whose target is in the cloned hierarchy (or a closure over it) is pointed at the clone.
		static object Retarget(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate n = part;
				object target = Rebind(part.Target, map);
				if (target != part.Target)
					n = Delegate.CreateDelegate(part.GetType(), target, part.Method);
				result = Delegate.Combine(result, n);
			}
			return result;
		}

		static object Rebind(object v, Dictionary<object, object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out object m) ? m : o;
			if (v == null || !v.GetType().IsDefined(typeof(CompilerGeneratedAttribute)))
				return v;
			if (map.TryGetValue(v, out object done))
				return done;
			object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
			map[v] = n;
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(n, Rebind(f.GetValue(v), map));
			return n;
		}
	}
}
