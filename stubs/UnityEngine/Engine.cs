// Stand-in for the Unity player loop: the host's handle on the simulated engine (frames, scenes, prefabs, reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static float fixedClock;
		internal static bool BuildingAsset, BuildingScene;

		public static TextWriter Output = Console.Out;
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
		public static string PrefsPath = Path.Combine(Path.GetTempPath(), "unity-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static event Action FixedStep;
		public static event Action BeforeUpdate;
		public static event Action AfterFrame;
		public static event Action Resetting;

		public static void Print(string line) { Output.WriteLine(line); Output.Flush(); }

		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

		// An asset: built once by the host, never in the scene, copied by Instantiate.
		public static GameObject NewPrefab(string name, Action<GameObject> build = null)
		{
			bool was = BuildingAsset;
			BuildingAsset = true;
			try
			{
				var go = new GameObject(name);
				build?.Invoke(go);
				Prefabs[name] = go;
				return go;
			}
			finally { BuildingAsset = was; }
		}

		internal static void Register(GameObject go) => objects.Add(go);
		internal static void Track(MonoBehaviour mb) => behaviours.Add(mb);
		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (var mb in go.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
			foreach (var c in go.transform.children) MakeAsset(c.gameObject);
		}

		// Brings messages in line with activity: Awake on first activation, OnEnable/OnDisable on changes.
		// While a scene is built its objects wait, as in a loaded scene: fields first, then Awake.
		internal static void AwakeScene()
		{
			BuildingScene = false;
			foreach (var go in objects.ToList()) if (go.transform.parent == null) Refresh(go);
		}

		internal static void Refresh(GameObject go)
		{
			if (go.asset || go.destroyed || BuildingScene) return;
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour mb) Refresh(mb);
			if (!go.activeInHierarchy) Coroutines.Stop(c => c.owner.gameObject == go);
			foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			var go = mb.gameObject;
			if (go.asset || mb.destroyed || BuildingScene) return;
			if (go.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
				if (mb.destroyed) return;
			}
			bool shouldBeOn = go.activeInHierarchy && mb.enabled;
			if (shouldBeOn && !mb.on) { mb.on = true; Messages.Call(mb, "OnEnable"); }
			else if (!shouldBeOn && mb.on) { mb.on = false; Messages.Call(mb, "OnDisable"); }
		}

		internal static void Activate(GameObject go) => Refresh(go);

		internal static void ScheduleDestroy(Object obj, float delay) => doomed.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				// As in Unity, every behaviour is disabled before any component goes, so OnDisable still finds its siblings.
				foreach (var mb in go.components.OfType<MonoBehaviour>().Where(b => b.on).ToList()) { mb.on = false; Messages.Call(mb, "OnDisable"); }
				foreach (var c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
				go.transform.parent?.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.on) { mb.on = false; Messages.Call(mb, "OnDisable"); }
					Coroutines.Stop(r => r.owner == mb);
					Coroutines.invokes.RemoveAll(i => i.owner == mb);
					if (mb.awoken) Messages.Call(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Live => behaviours.ToList().Where(b => b.on && !b.destroyed);

		static void Broadcast(string message)
		{
			foreach (var mb in Live)
				if (mb.on && !mb.destroyed && mb.started) Messages.Call(mb, message);
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var mb in Live)
				{
					if (mb.started || !mb.on || mb.destroyed) continue;
					mb.started = true;
					any = true;
					var result = Messages.Call(mb, "Start");
					if (result is System.Collections.IEnumerator routine && !mb.destroyed) mb.StartCoroutine(routine);
				}
			}
		}

		public static void Frame()
		{
			Time.Advance();
			fixedClock += Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedClock -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				RunStarts();
				Broadcast("FixedUpdate");
				FixedStep?.Invoke();
				Time.inFixedStep = false;
				Coroutines.Resume(Coroutines.Phase.Fixed);
			}
			RunStarts();
			BeforeUpdate?.Invoke();
			RunStarts();
			Broadcast("Update");
			Coroutines.Resume(Coroutines.Phase.Update);
			Coroutines.RunInvokes();
			Broadcast("LateUpdate");
			// OnGUI runs once per frame here. Unity calls it several times a frame, at least once
			// for layout and once for repaint.
			Broadcast("OnGUI");
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			AfterFrame?.Invoke();
			foreach (var d in doomed.ToList())
				if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
			SceneManagement.SceneManager.FinishLoad();
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds * 60f - 1e-3f);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Reset()
		{
			foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			Coroutines.Clear();
			Scenes.Clear();
			Prefabs.Clear();
			fixedClock = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			SceneManagement.SceneManager.Reset();
			// Reset reseeds with 0, so every run after a reset draws the same numbers. Unity seeds
			// its generator differently on each launch.
			Random.InitState(0);
			Resetting?.Invoke();
		}
	}

	// Finds a message by name on the real type (most derived wins, private too) and calls it.
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			if (cache.TryGetValue((type, name, withArg), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(Flags).Where(x => x.Name == name).ToList();
				m = candidates.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0))
					?? candidates.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 0 : 1) && (withArg || x.GetParameters()[0].IsOptional))
					?? candidates.FirstOrDefault(x => x.GetParameters().All(p => p.IsOptional));
			}
			return cache[(type, name, withArg)] = m;
		}

		internal static object Call(MonoBehaviour target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name, arg != null);
			if (m == null) return null;
			var ps = m.GetParameters();
			var args = ps.Length == 0 ? null : ps.Select((p, i) => i == 0 && arg != null ? arg : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			// As in Unity, an exception in a message is logged and the frame goes on.
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static bool Send(MonoBehaviour target, string name, object arg)
		{
			if (Find(target.GetType(), name, arg != null) == null) return false;
			var result = Call(target, name, arg);
			if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
			return true;
		}
	}
}
