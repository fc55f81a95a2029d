// Stand-in for Unity's rendering state: Renderer, SpriteRenderer, MeshRenderer, MeshFilter, LineRenderer, Material, Shader, Sprite, Texture2D, Mesh, SortingLayer, Gizmos, QualitySettings, Resolution (state only; nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Sorting layers are not in the scripts: Default (id 0), Character and UI are known; any other name
	// the scene uses is registered on first use, ordered below UI.
	public struct SortingLayer
	{
		static readonly List<(int id, string name)> order = new List<(int, string)> { (0, "Default"), (1, "Character"), (2, "UI") };
		static int nextId = 3;

		public static int NameToID(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			foreach (var l in order) if (l.name == name) return l.id;
			int ui = order.FindIndex(l => l.name == "UI");
			order.Insert(ui, (nextId, name));
			return nextId++;
		}

		public static string IDToName(int id)
		{
			foreach (var l in order) if (l.id == id) return l.name;
			return "";
		}

		public static int GetLayerValueFromID(int id)
		{
			int i = order.FindIndex(l => l.id == id);
			return i < 0 ? order.FindIndex(l => l.id == 0) : i;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		Shader(string name) { this.name = name; }

		// Every name finds a shader: there is no shader list here.
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader(name);
			return s;
		}
	}

	public class Material : Object
	{
		[NonSerialized] internal Renderer owner;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "Material";
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
			foreach (var p in source.colors) colors[p.Key] = p.Value;
			foreach (var p in source.textures) textures[p.Key] = p.Value;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 3000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture
		{
			get => textures.TryGetValue("_MainTex", out var t) ? t : null;
			set => textures["_MainTex"] = value;
		}

		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.clear;
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		readonly int w, h;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			w = width; h = height;
		}

		// Allocated on first use: placeholders' pixels stay blank (clear) until written.
		Color[] Pixels => pixels ?? (pixels = new Color[w * h]);

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < w && y >= 0 && y < h) Pixels[y * w + x] = color;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h)
				throw new ArgumentException("Texture rectangle is out of bounds");
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(Pixels, (y + j) * w + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != w * h)
				throw new ArgumentException("Array size must be at least width*height");
			pixels = (Color[])colors.Clone();
		}

		// Uploads to the GPU in Unity; the pixels here are already what GetPixels reads.
		public void Apply() { }

		// Copies the screen into the texture. Nothing is drawn here, so the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.black);
		}
	}

	public class Sprite : Object
	{
		// A blank placeholder (Resources.Load of art no file holds): 100x100 px at 100 pixels per unit.
		public Sprite(string name, float width = 100f, float height = 100f, float pixelsPerUnit = 100f)
			: this(new Texture2D((int)width, (int)height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), pixelsPerUnit)
		{
			this.name = name;
		}

		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			this.texture = texture;
			this.rect = rect;
			this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			this.pixelsPerUnit = pixelsPerUnit;
			name = texture != null ? texture.name : "Sprite";
		}

		public Texture2D texture { get; }
		public Rect rect { get; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; }
		public float pixelsPerUnit { get; }

		// In local units, around the pivot.
		public Bounds bounds => new Bounds(
			new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
			new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
	}

	public class Mesh : Object
	{
		[NonSerialized] internal MeshFilter owner;
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		List<int[]> submeshes = new List<int[]> { new int[0] };

		public Mesh() { }
		internal Mesh(Mesh source)
		{
			name = source.name;
			verts = source.verts; norms = source.norms; uvs = source.uvs;
			submeshes = source.submeshes.ToList();
		}

		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])(value ?? new Vector3[0]).Clone(); }
		public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])(value ?? new Vector3[0]).Clone(); }
		public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])(value ?? new Vector2[0]).Clone(); }

		public int[] triangles
		{
			get => submeshes.SelectMany(s => s).ToArray();
			set => submeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() };
		}

		public int subMeshCount => submeshes.Count;
		public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
		public void SetTriangles(int[] triangles, int submesh)
		{
			while (submeshes.Count <= submesh) submeshes.Add(new int[0]);
			submeshes[submesh] = (int[])triangles.Clone();
		}

		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(verts[0], Vector3.zero);
				foreach (var v in verts) b.Encapsulate(v);
				return b;
			}
		}

		// Each vertex gets the normalized sum of its triangles' face normals.
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			foreach (var tris in submeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					var face = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
					n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh sharedMesh { get => shared; set => shared = value; }

		// Like Unity: a mesh this filter does not own (a prefab's, another filter's) is copied on first access.
		public Mesh mesh
		{
			get
			{
				if (shared == null) shared = new Mesh { owner = this };
				else if (shared.owner != this) shared = new Mesh(shared) { owner = this };
				return shared;
			}
			set
			{
				if (value != null && value.owner == null) value.owner = this;
				shared = value;
			}
		}
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material[] mats = new Material[1];
		int layerId;

		public bool enabled { get => isEnabled; set => isEnabled = value; }

		internal virtual string DefaultShader => "Standard";

		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }

		// Each renderer gets its own copy of the material it was given, on first access (as in Unity).
		public Material material
		{
			get
			{
				if (mats.Length == 0) mats = new Material[1];
				return mats[0] = Own(mats[0]);
			}
			set => sharedMaterial = value;
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++) mats[i] = Own(mats[i]);
				return (Material[])mats.Clone();
			}
		}

		Material Own(Material m)
		{
			if (m != null && m.owner == this) return m;
			var copy = m == null ? new Material(Shader.Find(DefaultShader)) : new Material(m) { name = m.name + " (Instance)" };
			copy.owner = this;
			return copy;
		}

		public int sortingLayerID { get => layerId; set => layerId = value; }
		public string sortingLayerName { get => SortingLayer.IDToName(layerId); set => layerId = SortingLayer.NameToID(value); }
		public int sortingOrder { get; set; }

		// World-space box: the local shape's corners through the transform (position, rotation, scale).
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		internal static Bounds ToWorld(Transform t, Bounds local)
		{
			Vector3 min = local.min, max = local.max;
			var b = new Bounds(t.TransformPoint(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
			return b;
		}
	}

	public class SpriteRenderer : Renderer
	{
		internal override string DefaultShader => "Sprites/Default";
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		public override Bounds bounds => sprite == null ? base.bounds : ToWorld(transform, sprite.bounds);
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				var mesh = GetComponent<MeshFilter>()?.sharedMesh;
				return mesh == null ? base.bounds : ToWorld(transform, mesh.bounds);
			}
		}
	}

	public class LineRenderer : Renderer
	{
		internal override string DefaultShader => "Sprites/Default";
		Vector3[] positions = new Vector3[0];

		public int positionCount
		{
			get => positions.Length;
			set { var p = new Vector3[Math.Max(0, value)]; Array.Copy(positions, p, Math.Min(p.Length, positions.Length)); positions = p; }
		}
		public void SetVertexCount(int count) => positionCount = count;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			positions[index] = position;
		}

		// Colours and widths are not drawn here, and nothing reads them back.
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }

		// Positions are in world space.
		public override Bounds bounds
		{
			get
			{
				if (positions.Length == 0) return base.bounds;
				var b = new Bounds(positions[0], Vector3.zero);
				foreach (var p in positions) b.Encapsulate(p);
				return b;
			}
		}
	}

	public static class Gizmos
	{
		// Editor drawing: nothing to draw here.
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class QualitySettings
	{
		static int level = 5;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init() => Engine.Resetting += () =>
		{
			level = names.Length - 1;
			Screen.fullScreen = true;
		};

		public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			if (index >= 0 && index < names.Length) level = index;
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	// The display's modes; the current one is the size the game runs at (1920x1080 until one is chosen).
	public static partial class Screen
	{
		static readonly (int w, int h)[] modes = { (1280, 720), (1366, 768), (1600, 900), (1920, 1080) };

		public static Resolution[] resolutions
		{
			get
			{
				var r = new Resolution[modes.Length];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = modes[i].w, height = modes[i].h, refreshRate = 60 };
				return r;
			}
		}
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static bool fullScreen { get; set; } = true;

		// Kept in the prefs, as a player keeps the chosen size for its next start.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			PlayerPrefs.SetInt(WidthKey, width);
			PlayerPrefs.SetInt(HeightKey, height);
			fullScreen = fullscreen;
		}
	}
}

namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
		internal override string DefaultShader => "Particles/Default";
	}

	// Nothing is emitted or drawn here, so stopping changes nothing that can be seen.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float startLifetime { get; set; } = 5f;

		public void Stop() { }
	}

	// No controllers here: the animator keeps the state last played and its parameters; there are no
	// transitions between states.
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, int> ints;
		[NonSerialized] Dictionary<string, bool> bools;
		[NonSerialized] string state = "";

		Dictionary<string, int> Ints => ints ?? (ints = new Dictionary<string, int>());
		Dictionary<string, bool> Bools => bools ?? (bools = new Dictionary<string, bool>());

		public float speed { get; set; } = 1f;

		public void Play(string stateName) => state = stateName ?? "";
		// Host-facing: the state last played and the integer parameters, each after a space.
		public string Summary => (state.Length > 0 ? " " + state : "") + string.Concat(Ints.Select(p => " " + p.Key + "=" + p.Value));
		public bool IsInTransition(int layerIndex) => false;

		public void SetInteger(string name, int value) => Ints[name] = value;
		public int GetInteger(string name) => Ints.TryGetValue(name, out var v) ? v : 0;
		public void SetBool(string name, bool value) => Bools[name] = value;
		// A trigger stays set: no transition consumes it.
		public void SetTrigger(string name) => Bools[name] = true;
	}
}
