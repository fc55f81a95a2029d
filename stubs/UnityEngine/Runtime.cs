// Stand-in for Unity's runtime services: Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, Camera, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 60f;
		internal static bool inFixedStep;
		static float delta;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s times timeScale, and unscaledTime grows by a fixed
			// 1/60, unlike Unity, which measures real frame time.
			delta = FrameLength * timeScale;
			time += delta;
			unscaledTime += FrameLength;
		}
		internal static void Reset() { time = unscaledTime = delta = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Engine.Print("[warning] " + message);
		public static void LogError(object message) => Engine.Print("[error] " + message);
		public static void LogException(Exception e) => Engine.Print("[error] " + e);
	}

	public static class Application
	{
		/// <summary>
		/// Always true in this stub, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		public static void OpenURL(string url) => Engine.Print("[url] " + url);
	}

	public static partial class Screen
	{
		const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height";
		/// <summary>
		/// The size comes from stored prefs, 1920×1080 when unset, where Unity reports the real
		/// window or display size.
		/// </summary>
		public static int width => PlayerPrefs.GetInt(WidthKey, 1920);
		public static int height => PlayerPrefs.GetInt(HeightKey, 1080);
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }

		public static void SetButton(string name, bool pressed)
		{
			if (pressed && held.Add(name)) down.Add(name);
			else if (!pressed && held.Remove(name)) up.Add(name);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !mouse[button]) mouseDown[button] = true;
			if (!pressed && mouse[button]) mouseUp[button] = true;
			mouse[button] = pressed;
		}
		public static void SetMousePosition(Vector3 screen) => mousePosition = screen;

		/// <summary>
		/// An unknown button gives false here, and GetAxis gives 0 for an unknown axis, where Unity
		/// throws ArgumentException for a button or axis not set up.
		/// </summary>
		public static bool GetButtonDown(string name) => down.Contains(name);
		public static bool GetButtonUp(string name) => up.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static float GetAxisRaw(string name) { var v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
		public static bool GetMouseButton(int button) => mouse[button];
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButtonUp(int button) => mouseUp[button];

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
		}
		internal static void Reset()
		{
			EndFrame(); held.Clear(); axes.Clear(); Array.Clear(mouse, 0, 3);
			mousePosition = Vector3.zero;
		}
	}

	// Kept in a file like a device's preferences; the host chooses the file (Engine.PrefsPath).
	public static class PlayerPrefs
	{
		static Dictionary<string, (char type, string value)> data;
		static string loadedFrom;

		static Dictionary<string, (char type, string value)> Data
		{
			get
			{
				if (data != null && loadedFrom == Engine.PrefsPath) return data;
				data = new Dictionary<string, (char type, string value)>();
				loadedFrom = Engine.PrefsPath;
				if (File.Exists(loadedFrom))
					foreach (var line in File.ReadAllLines(loadedFrom))
					{
						var parts = line.Split('\t');
						if (parts.Length == 3) data[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
					}
				return data;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quitting.
		/// </summary>
		static void Set(string key, char type, string value) { Data[key] = (type, value); Save(); }
		static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v.type == type ? v.value : null;

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }

		public static void Save()
		{
			var dir = Path.GetDirectoryName(Engine.PrefsPath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(Engine.PrefsPath, Data.Select(kv => kv.Value.type + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.value)));
		}

		internal static void Reset() { data = null; loadedFrom = null; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// Registered prefabs first, then text files under Resources, then a blank placeholder for art and sound.
		public static Object Load(string path, Type type)
		{
			if (Engine.Prefabs.TryGetValue(path, out var prefab) && type.IsInstanceOfType(prefab)) return prefab;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				var dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesPath, path));
				var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				if (type == typeof(TextAsset)) return null;
			}
			// Unity returns null for a missing asset, but here a Sprite, AudioClip or texture
			// always comes back as a blank one, cached per type and path so repeated loads give
			// the same object.
			if (!placeholders.TryGetValue(type.Name + ":" + path, out var blank))
			{
				string name = Path.GetFileName(path);
				if (type == typeof(Sprite)) blank = new Sprite(name);
				else if (type == typeof(AudioClip)) blank = new AudioClip(name);
				else if (type == typeof(Texture2D) || type == typeof(Texture)) blank = new Texture2D(2, 2) { name = name };
				else return null;
				placeholders[type.Name + ":" + path] = blank;
			}
			return blank;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			// Treats the camera as orthographic and ignores its rotation, unlike Unity, which uses
			// the full projection and orientation.
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			var p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) * unitsPerPixel, p.y + (screen.y - Screen.height / 2f) * unitsPerPixel, p.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
			var p = transform.position;
			return new Vector3((world.x - p.x) * pixelsPerUnit + Screen.width / 2f, (world.y - p.y) * pixelsPerUnit + Screen.height / 2f, world.z - p.z);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		/// <summary>
		/// Only the one-type constructor exists here, while Unity also has two- and three-type
		/// ones.
		/// </summary>
		public RequireComponent(Type t0) { m_Type0 = t0; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine
{
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } }
}
