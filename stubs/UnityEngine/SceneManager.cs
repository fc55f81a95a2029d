// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders that the host registers by name.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}


	public static class SceneManager
	{
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static string pending;

		public static event Action<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName) => pending = sceneName;

		// Done at the end of the frame that asked, as Unity loads a scene before the next frame.
		internal static void FinishLoad()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Load(name);
		}

		public static void Load(string name)
		{
			foreach (var go in Engine.Objects.Where(g => g.transform.parent == null && !g.keep).ToList())
				Object.DestroyImmediate(go);
			var old = active;
			active = new Scene { name = name, buildIndex = Engine.Scenes.Keys.ToList().IndexOf(name) };
			Engine.Print("[scene] " + name);
			Engine.BuildingScene = true;
			try
			{
				if (Engine.Scenes.TryGetValue(name, out var build)) build();
				else Engine.Print("[scene] " + name + " has no builder: an empty scene");
			}
			finally { Engine.AwakeScene(); }
			activeSceneChanged?.Invoke(old, active);
		}

		internal static void Reset()
		{
			active = new Scene { name = "", buildIndex = -1 };
			pending = null;
			activeSceneChanged = null;
		}
	}
}
