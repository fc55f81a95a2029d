/*
 * Gives a typed command console control of the game: Start resets the engine, sets where
 * preferences are stored, registers the scene builders, loads the first scene and runs a frame,
 * and Run must come after it. Each later line becomes one command: input commands set mouse,
 * button or axis state and then advance frames. UI commands find an active object by name and send
 * it a pointer event, a dropdown value or a slider value. The state and look commands only print
 * the scripts' data, the inventory, the saved preferences, or what each visible object shows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Does Unity's part for the game's scripts: registers the scene builders, runs frames and turns typed commands into input.
public static class Host
{
	public static void Start(string scene, string prefsPath)
	{
		Engine.Reset();
		Engine.PrefsPath = prefsPath;
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.Load(scene);
		// Runs one frame, so the new scene has stepped once before the first command is read.
		Engine.Frame();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Run(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "  click  1
		// 2" gives click, 1 and 2.
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		// Rest keeps the inner spaces, so the ui, hover, gui and look commands can name objects
		// like "Start Button". The pick and slide commands use words[1], so their names can't
		// contain spaces.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		// A missing argument throws IndexOutOfRangeException and a bad number throws
		// FormatException; the caller reports either one.
		switch (words[0])
		{
			case "wait": Engine.Run(F(words[1])); break;
			case "press":
				// The button is held for one frame and released on the next, so scripts see both
				// edges.
				Input.SetButton(words[1], true); Engine.Frame();
				Input.SetButton(words[1], false); Engine.Frame();
				break;
			case "axis": Input.SetAxis(words[1], F(words[2])); Engine.Frame(); break;
			case "click":
				// Held two frames, as a hand's click spans some.
				Point(F(words[1]), F(words[2]));
				Input.SetMouseButton(0, true); Engine.Frame(); Engine.Frame();
				Input.SetMouseButton(0, false); Engine.Frame();
				break;
			// Down presses without releasing and up releases without moving, so down, move and up
			// make a drag.
			case "down": Point(F(words[1]), F(words[2])); Input.SetMouseButton(0, true); Engine.Frame(); Engine.Frame(); break;
			case "move": Point(F(words[1]), F(words[2])); Engine.Frame(); break;
			case "up": Input.SetMouseButton(0, false); Engine.Frame(); break;
			case "ui": Pointer(Named(rest), ExecuteEvents.pointerClickHandler); break;
			case "hover": Pointer(Named(rest), ExecuteEvents.pointerEnterHandler); break;
			case "pick":
				{
					var dropdown = Named(words[1]).GetComponent<Dropdown>();
					dropdown.value = int.Parse(words[2]);
					Engine.Frame();
					break;
				}
			case "slide": Named(words[1]).GetComponent<Slider>().value = F(words[2]); Engine.Frame(); break;
			case "gui": GUILayout.Click(rest); Engine.Frame(); break;
			case "state": PrintState(); break;
			case "look": Look(rest); break;
			default: Engine.Print("[host] unknown command: " + words[0]); break;
		}
	}

	// World coordinates through the main camera; screen pixels when the scene has none.
	static void Point(float x, float y)
	{
		var camera = Camera.main;
		Input.SetMousePosition(camera != null ? camera.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0));
	}

	static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("nothing active is named " + name);

	static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
	{
		// As in Unity, nothing reaches the UI while the event system or the canvas's raycaster is off.
		var raycaster = target.GetComponentInParent<GraphicRaycaster>();
		var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
		// && binds tighter than ||, so a UI with no raycaster above it is not blocked.
		if (EventSystem.current == null || raycaster != null && !raycaster.enabled) Engine.Print("[host] " + target.name + " takes no input: the event system or its canvas's raycaster is off");
		else if (ExecuteEvents.ExecuteHierarchy(target, data, handler) == null) Engine.Print("[host] " + target.name + " takes no " + typeof(T).Name);
		Engine.Frame();
	}

	/// <summary>
	/// At most two decimals, with trailing zeros dropped: 2 prints "2" and 0.333 prints "0.33".
	/// </summary>
	static string N(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

	// One line for each active object that shows something, in the scene or in NAME's tree.
	static void Look(string name)
	{
		// GetComponentsInChildren includes the root itself, and by default only active objects.
		var roots = name.Length > 0 ? new[] { Named(name) } : Engine.Objects.Where(o => o.transform.parent == null);
		foreach (var t in roots.SelectMany(r => r.GetComponentsInChildren<Transform>()))
		{
			// A graphic shows when its nearest canvas is enabled, or it has none.
			var c = t.GetComponents<Component>().FirstOrDefault(x => x is SpriteRenderer || x is LineRenderer ? ((Renderer)x).enabled
				: x is Graphic graphic && graphic.enabled && graphic.canvas == graphic.GetComponentInParent<Canvas>());
			if (c == null) continue;
			var sprite = (c as SpriteRenderer)?.sprite ?? (c as Image)?.sprite;
			// The colour alpha times the material alpha: 0.5 with a material at 0.8 prints "alpha
			// 0.4".
			float alpha = (c is SpriteRenderer s ? s.color.a : c is Graphic g ? g.color.a : 1) * (c is Renderer r && r.sharedMaterial != null ? r.sharedMaterial.color.a : 1);
			var animator = t.GetComponent<Animator>();
			Vector3 at = t.position, scale = t.lossyScale;
			Engine.Print(t.name + " at " + N(at.x) + "," + N(at.y) + " z " + N(t.eulerAngles.z) + (scale.x != 1 || scale.y != 1 ? " scale " + N(scale.x) + "," + N(scale.y) : "")
				+ (sprite != null ? " sprite " + sprite.name : "") + (alpha < 1 ? " alpha " + N(alpha) : "") + (animator != null ? " animator" + animator.Summary : ""));
		}
	}

	static void PrintState()
	{
		var interpreter = Global<Interpreter>.Instance;
		var data = interpreter.GetData();
		// Zero entries are left out, and keys are sorted; self switches keep the dictionary's
		// order.
		Engine.Print("switches: " + string.Join(" ", data.switches.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("variables: " + string.Join(" ", data.variables.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("self switches: " + string.Join(" ", data.selfSwitches.Where(kv => kv.Value != 0).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("held item: " + interpreter.GetItem());
		var items = Global<PlayerState>.Instance.GetData().items;
		Engine.Print("inventory: " + string.Join(" ", items.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "x" + kv.Value)));
		// Saves first, so the file read below holds the current values. Each tab-separated line
		// drops its first field, so a\tb\tc prints as b=c.
		PlayerPrefs.Save();
		Engine.Print("prefs: " + string.Join(" | ", File.ReadAllLines(Engine.PrefsPath).Select(l => string.Join("=", l.Split('\t').Skip(1)))));
	}
}
