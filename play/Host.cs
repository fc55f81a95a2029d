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
		Engine.Frame();
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Run(string line)
	{
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait": Engine.Run(F(words[1])); break;
			case "press":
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
			case "down": Point(F(words[1]), F(words[2])); Input.SetMouseButton(0, true); Engine.Frame(); break;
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
		var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
		if (ExecuteEvents.ExecuteHierarchy(target, data, handler) == null) Engine.Print("[host] " + target.name + " takes no " + typeof(T).Name);
		Engine.Frame();
	}

	static void PrintState()
	{
		var interpreter = Global<Interpreter>.Instance;
		var data = interpreter.GetData();
		Engine.Print("switches: " + string.Join(" ", data.switches.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("variables: " + string.Join(" ", data.variables.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("self switches: " + string.Join(" ", data.selfSwitches.Where(kv => kv.Value != 0).Select(kv => kv.Key + "=" + kv.Value)));
		Engine.Print("held item: " + interpreter.GetItem());
		var items = Global<PlayerState>.Instance.GetData().items;
		Engine.Print("inventory: " + string.Join(" ", items.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key).Select(kv => kv.Key + "x" + kv.Value)));
		PlayerPrefs.Save();
		Engine.Print("prefs: " + string.Join(" | ", File.ReadAllLines(Engine.PrefsPath).Select(l => string.Join("=", l.Split('\t').Skip(1)))));
	}
}
