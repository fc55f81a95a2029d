/*
 * Builds scene content from code: each helper makes a GameObject or a RectTransform under a
 * parent, adds the component types given, and returns what the caller needs next, so scene methods
 * chain it into Set, Table or another helper. Set writes inspector values by reflection, and
 * Fixtures bundles the camera, event system, cover and loader most scenes share.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Marks a scene builder: the method makes what the Unity scene of that name holds.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class SceneAttribute : Attribute
{
	/// <summary>
	/// AllowMultiple lets one method carry several scene names.
	/// </summary>
	public readonly string Name;
	public SceneAttribute(string name) { Name = name; }
}

// What the scene builders share: objects with their inspector values, tables, UI parts, the scene's fixtures.
public static class Build
{
	/// <summary>
	/// The parent is set with worldPositionStays false before the position, so position is local
	/// under a parent and a world position without one.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	// A sprite object: a SpriteRenderer with a blank sprite of that size in units.
	public static GameObject Sprite(string name, Transform parent, Vector3 position, float width = 1f, float height = 1f, params Type[] components)
	{
		var go = Obj(name, parent, position);
		// Sizes in units are passed times 100: a 1.4 by 0.2 pile gives 140 by 20.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width * 100f, height * 100f);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Each property of the anonymous object fills the field of that name on the static type T,
	/// else its property; a name matching neither throws a NullReferenceException. The target is
	/// returned so the call chains.
	/// </summary>
	public static T Set<T>(T target, object values)
	{
		foreach (var p in values.GetType().GetProperties())
		{
			var field = typeof(T).GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			if (field != null) field.SetValue(target, p.GetValue(values));
			else typeof(T).GetProperty(p.Name).SetValue(target, p.GetValue(values));
		}
		return target;
	}

	public static TextAsset Text(string path) => Resources.Load<TextAsset>(path) ?? throw new ArgumentException("no resource " + path);

	public static TranslationManager Table(GameObject go, string table)
	{
		// An existing TranslationManager is reused, so a second call only replaces its Table.
		var t = go.GetComponent<TranslationManager>() ?? go.AddComponent<TranslationManager>();
		t.Table = Text("Translations/" + table);
		return t;
	}

	public static Camera Camera(Vector3 position = default, float size = 5.4f)
	{
		var go = Obj("Main Camera", null, new Vector3(position.x, position.y, -10f));
		go.tag = "MainCamera";
		var camera = go.AddComponent<Camera>();
		camera.orthographicSize = size;
		return camera;
	}

	public static Canvas Canvas(string name, Transform parent = null, int order = 0)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return CanvasOn(go, order, parent == null);
	}

	// Makes the object a screen-sized canvas; a root one is centred on the screen.
	public static Canvas CanvasOn(GameObject go, int order, bool root = true)
	{
		var rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
		// Only a root canvas is centred in pixels, e.g. at (960, 540) on a 1920 by 1080 screen.
		if (root) rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		rt.sizeDelta = new Vector2(Screen.width, Screen.height);
		var canvas = go.AddComponent<Canvas>();
		canvas.sortingOrder = order;
		// Without the GraphicRaycaster the canvas's buttons would get no clicks.
		go.AddComponent<GraphicRaycaster>();
		return canvas;
	}

	public static RectTransform Ui(string name, Transform parent, Vector2 position, Vector2 size, params Type[] components)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		var rt = (RectTransform)go.transform;
		rt.sizeDelta = size;
		rt.anchoredPosition = position;
		foreach (var type in components) go.AddComponent(type);
		return rt;
	}

	public static Text Label(string name, Transform parent, Vector2 position, string text = "", int fontSize = 30)
	{
		// 600 wide and 1.5 times the font size high: 45 for size 30.
		var label = Ui(name, parent, position, new Vector2(600, fontSize * 1.5f), typeof(Text)).GetComponent<Text>();
		label.fontSize = fontSize;
		label.text = text;
		return label;
	}

	// A UI button: its Image, a Text child, and a persistent listener as the inspector wires it.
	public static Button Button(string name, Transform parent, Vector2 position, string label = null, UnityEngine.Object target = null, string method = null, object argument = null)
	{
		var button = Ui(name, parent, position, new Vector2(300, 80), typeof(Image), typeof(Button)).GetComponent<Button>();
		button.targetGraphic = button.GetComponent<Image>();
		if (label != null) Label("Text", button.transform, Vector2.zero, label);
		if (target != null)
		{
			// The argument picks the listener overload with or without a parameter.
			if (argument == null) button.onClick.AddPersistentListener(target, method);
			else button.onClick.AddPersistentListener(target, method, argument);
		}
		return button;
	}

	public static EventSystem EventSystem()
	{
		var go = Obj("EventSystem", null, default, typeof(EventSystem), typeof(StandaloneInputModule));
		return go.GetComponent<EventSystem>();
	}

	// What most scenes hold besides their own content: camera, event system, the cover, the UI loader, analytics.
	public static Camera Fixtures(Vector3 camera = default, float size = 5.4f)
	{
		// Returns the camera so the scene can adjust it; the loader's prefabs come from
		// Engine.Prefabs by name.
		var cam = Camera(camera, size);
		EventSystem();
		Cover();
		Obj("AnalyticsManager", null, default, typeof(AnalyticsManager));
		var loader = new GameObject("UILoader").AddComponent<UILoader>();
		loader.Messages = (GameObject)Engine.Prefabs["MessageSystem"];
		loader.Menu = (GameObject)Engine.Prefabs["Menu"];
		loader.Icons = (GameObject)Engine.Prefabs["Icons"];
		return cam;
	}

	public static BlackCoverUI Cover()
	{
		// Sort order 100 draws the cover over the scene canvases, such as the default 0;
		// raycastTarget off lets clicks pass through it.
		var canvas = Canvas("Cover", null, 100);
		var image = Ui("BlackCover", canvas.transform, Vector2.zero, new Vector2(Screen.width, Screen.height), typeof(Image)).GetComponent<Image>();
		image.raycastTarget = false;
		return image.gameObject.AddComponent<BlackCoverUI>();
	}
}
