/*
 * Sets up a headless run of the game and drives it from typed commands. Boot names the physics
 * layers, builds the 2D collision matrix from Meets, registers the map and unit prefabs and the
 * four scene builders. Boot must run before Load, because Load can only open a scene that Boot
 * registered. Scene builders then put objects together with Go, Add, Ui, Text, Button and Popup.
 * Command sends Console output through a Tee, so whatever Run and Show print reaches the real
 * console and is also returned as a string.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Unit.Enemy;
using Unit.Tower;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// What the Unity project's settings and editor hold: layers and their matrix, prefabs, scenes; and the typed commands.
public static class Host
{
	// Layers: enemies (10) meet armed bullets and explosions (12), tower ranges and tower bodies (Boss2's web).
	public const int TowerLayer = 8, RangeLayer = 9, EnemyLayer = 10, BulletLayer = 12;
	/// <summary>
	/// DeclaredOnly limits each lookup to one type's own fields, so Set and Add walk BaseType
	/// themselves to reach fields declared private in base classes.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>
	/// Searches from the runtime type toward object, and the first type that declares the name
	/// wins, so a derived field hides a base field of the same name. The target is returned for
	/// chaining, and MissingFieldException names the runtime type when no class in the chain has
	/// the field.
	/// </summary>
	public static T Set<T>(T target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, All);
			if (f != null)
			{
				f.SetValue(target, value);
				return target;
			}
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the local transform at identity, so a new
	/// child sits at its parent's origin.
	/// </summary>
	public static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	// AddComponent, with blank sprites/materials/audio where the component's fields are unset.
	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		// Looks at every instance field from the component's own type down to Component itself,
		// which is not included. Value-type fields are never null, so they are skipped.
		for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All & ~BindingFlags.Static))
				if (f.GetValue(c) == null)
				{
					// Blank objects are made through their non-public constructors. Each null
					// AudioSource field gets its own new AudioSource on the same object.
					if (f.FieldType == typeof(Sprite) || f.FieldType == typeof(Material) || f.FieldType == typeof(AudioClip))
						f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
					else if (f.FieldType == typeof(AudioSource))
						f.SetValue(c, go.AddComponent<AudioSource>());
				}
		return c;
	}

	// A UI element: a RectTransform at world point (x, y), w by h world units.
	public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 1, float h = 0.5f)
	{
		GameObject go = Go(name, parent);
		// Ui sets position, not localPosition, so x and y are world coordinates whatever the
		// parent is.
		RectTransform rt = Add<RectTransform>(go);
		rt.position = new Vector3(x, y, 0);
		rt.sizeDelta = new Vector2(w, h);
		return go;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(Ui(name, parent));
		t.text = text;
		return t;
	}

	/// <summary>
	/// onClick may be null: the generic overload passes null here and then adds its own listener.
	/// </summary>
	public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
	{
		GameObject go = Ui(name, parent, x, y);
		Add<Image>(go);
		Button b = Add<Button>(go);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	// A button whose onClick runs its BaseButton's OnClick.
	public static T Button<T>(string name, Transform parent, float x = 0, float y = 0) where T : BaseButton
	{
		Button b = Button(name, parent, null, x, y);
		// The BaseButton is added before the listener is bound, so h.OnClick has an instance to
		// run on.
		T h = Add<T>(b.gameObject);
		b.onClick.AddListener(h.OnClick);
		return h;
	}

	// A popup: hidden until shown.
	public static T Popup<T>(string name, Transform parent, bool active = false) where T : Component
	{
		// 8 by 6 world units, centred on the world origin; only ComingSoonPopup passes active
		// true.
		T p = Add<T>(Ui(name, parent, 0, 0, 8, 6));
		p.gameObject.SetActive(active);
		return p;
	}

	// The scene's camera, and the canvas its UI lies on (in world units); returns the canvas.
	public static Transform Canvas()
	{
		GameObject cam = Go("Main Camera");
		// The MainCamera tag is what lets Camera.main find this camera, and ScreenPoint and
		// OnScreen both depend on Camera.main.
		cam.tag = "MainCamera";
		Camera c = Add<Camera>(cam);
		// Orthographic size 5 gives a view 10 world units tall (y from -5 to 5), centred on the
		// origin; z -10 puts the camera in front of the UI at z 0.
		c.orthographicSize = 5;
		cam.transform.position = new Vector3(0, 0, -10);
		// The EventSystem and the GraphicRaycaster are what let pointer events reach the canvas's
		// buttons.
		Add<EventSystem>(Go("EventSystem"));
		GameObject ui = Go("Canvas");
		Canvas canvas = Add<Canvas>(ui);
		canvas.renderMode = RenderMode.WorldSpace;
		canvas.worldCamera = c;
		Add<GraphicRaycaster>(ui);
		return ui.transform;
	}

	// The managers each scene carries (their own Awake/Start drop the duplicates).
	public static void Managers()
	{
		Add<UserDataManager>(Go("UserDataManager"));
		GameObject cloud = Go("ChangeSceneEffect");
		Add<ChangeSceneEffect>(cloud).myAnim = Add<Animator>(cloud);
		Add<UISoundManager>(Go("UISoundManager"));
		Add<IAPController>(Go("IAPController"));
	}

	// UnitParameterManager, with the upgrade data read beside it (once: later scenes' duplicates are dropped).
	public static UnitParameterManager Parameters()
	{
		GameObject go = Go("UnitParameterManager");
		UnitParameterManager m = UnitPrefabs.AddParameterManager(go);
		Add<Data.ReadUpgradeParameter>(go);
		return m;
	}

	public static T Prefab<T>(string path) where T : Component
	{
		// If the load yields null, the cast keeps null and the GetComponent call on it throws
		// NullReferenceException.
		return ((GameObject)Resources.Load(path)).GetComponent<T>();
	}

	public static void Boot(string dataDir, int seed = 0)
	{
		Directory.CreateDirectory(dataDir);
		// The full path gives EngineHost an absolute directory, so later changes of working
		// directory don't matter. CreateDirectory does nothing if the directory already exists.
		EngineHost.Reset(Path.GetFullPath(dataDir), seed);
		// Indices are layer numbers; null entries leave those layers unnamed. The values at 8, 9,
		// 10 and 12 match the layer constants.
		string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "tower", "range", "enemy", null, "bullet" };
		for (int i = 0; i < names.Length; i++)
			if (names[i] != null)
				EngineHost.SetLayerName(i, names[i]);
		// Each unordered pair is set once, and a layer is also paired with itself. For example,
		// (10, 12) meets and collides, (8, 9) is ignored, and (10, 10) is ignored, so enemies pass
		// through each other. Layer 0 meets no layer at all.
		for (int a = 0; a < 32; a++)
			for (int b = a; b < 32; b++)
				Physics2D.IgnoreLayerCollision(a, b, !Meets(a, b) && !Meets(b, a));
		MapPrefabs.Register();
		UnitPrefabs.Register();
		// Load and the command loop accept only these four scene names.
		EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
		EngineHost.RegisterScene("WorldMap", WorldMapScene.Build);
		EngineHost.RegisterScene("Gameplay", GameplayScene.Build);
		EngineHost.RegisterScene("Test", TestScene.Build);
	}

	static bool Meets(int a, int b)
	{
		// Only the enemy layer is written on the left, so Boot checks both argument orders.
		return a == EnemyLayer && (b == BulletLayer || b == RangeLayer || b == TowerLayer);
	}

	public static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Step();
	}

	static Vector2 ScreenPoint(Vector3 world)
	{
		// Depth is dropped; the result is in screen pixels of the main camera.
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		return new Vector2(s.x, s.y);
	}

	// Runs one typed command; what it printed goes to the console and is returned.
	public static string Command(string line)
	{
		TextWriter console = Console.Out;
		StringWriter captured = new StringWriter();
		// Output printed while the Tee is installed, including the error line below, goes both to
		// the console and into captured.
		Console.SetOut(new Tee(console, captured));
		try
		{
			Run(line.Trim());
		}
		catch (Exception e)
		{
			// When an exception wraps another, as reflection invocations do, the inner message is
			// the one printed.
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
		finally
		{
			// Runs even when Run throws, so the console is always put back.
			Console.SetOut(console);
		}
		return captured.ToString();
	}

	static void Run(string line)
	{
		// The line splits into the command word and the rest; the rest is trimmed, so extra spaces
		// don't matter, and an empty line does nothing.
		string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "click":
				// Names are matched exactly. Only a button whose position is inside the screen can
				// be clicked, so a popup parked off screen cannot be.
				Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == arg && OnScreen(x));
				if (b == null)
					Console.WriteLine("no button " + arg);
				else if (!b.interactable)
					Console.WriteLine(arg + " is not interactable");
				else
				{
					// The click goes straight to the button's handler, at the button's own screen
					// position.
					b.OnPointerClick(new PointerEventData(null) { position = ScreenPoint(b.transform.position) });
					EngineHost.Step();
				}
				break;
			case "tap":
				// X and Y are world coordinates parsed with the invariant culture, as in "tap 0.5
				// -1.5". With fewer than two numbers the indexing throws, and Command prints the
				// error.
				float[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				EngineHost.Tap(ScreenPoint(new Vector3(p[0], p[1], 0)));
				break;
			case "key":
				// Key names ignore case, so "key escape" gives KeyCode.Escape; an unknown name
				// throws and is reported as an error.
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				EngineHost.Step();
				EngineHost.Step();
				break;
			case "wait":
				EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				Show();
				break;
			case "quit":
				EngineHost.Quit();
				break;
			default:
				// Any other word, including a misspelt command, prints the usage line.
				Console.WriteLine("commands: click NAME, tap X Y, key NAME, wait SECONDS, show, quit");
				break;
		}
	}

	static void Show()
	{
		StringBuilder s = new StringBuilder("scene: " + EngineHost.ActiveScene + "\n");
		// Only enabled, on-screen texts are listed.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && OnScreen(t))
				s.Append(t.name + ": " + t.text + "\n");
		s.Append("buttons:");
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (OnScreen(b))
			{
				// Each button shows "(off)" when it is not interactable, and the sprite name of a
				// child Image named Star when that image is enabled and has a sprite.
				// UnityEngine.Object's bool conversion treats a missing image as false.
				Image img = b.GetComponentsInChildren<Image>().FirstOrDefault(i => i.name == "Star");
				s.Append(" " + b.name + (b.interactable ? "" : "(off)") + (img && img.enabled && img.sprite ? "[" + img.sprite.name + "]" : ""));
			}
		s.Append("\npopups:");
		foreach (BasePopup p in UnityEngine.Object.FindObjectsOfType<BasePopup>())
			if (p.IsShow)
				s.Append(" " + p.name);
		s.Append("\n");
		// Towers and enemies are listed whether or not they are on screen. Enemy coordinates use
		// "0.#", so 2 prints as "2" and 1.5 as "1.5".
		foreach (BaseTower t in UnityEngine.Object.FindObjectsOfType<BaseTower>())
			s.Append("tower " + t.name + " at " + t.transform.position.x + "," + t.transform.position.y + "\n");
		foreach (EnemyController e in UnityEngine.Object.FindObjectsOfType<EnemyController>())
			s.Append("enemy " + e.name + " health " + e.currentHealthPoint + "/" + e.totalHealthPoint + " at " + e.transform.position.x.ToString("0.#") + "," + e.transform.position.y.ToString("0.#") + "\n");
		Console.Write(s.ToString());
	}

	// Moved off the screen counts as hidden (ComingSoonPopup hides so).
	static bool OnScreen(Component c)
	{
		// With no main camera, everything counts as on screen.
		if (Camera.main == null)
			return true;
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	/// <summary>
	/// Writes every piece of text to a and then to b; TextWriter's other overloads end up in
	/// Write(char), so nothing is lost.
	/// </summary>
	class Tee : TextWriter
	{
		readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override Encoding Encoding { get { return a.Encoding; } }
		public override void Write(char c) { a.Write(c); b.Write(c); }
		public override void Write(string s) { a.Write(s); b.Write(s); }
		public override void WriteLine(string s) { a.WriteLine(s); b.WriteLine(s); }
	}
}
