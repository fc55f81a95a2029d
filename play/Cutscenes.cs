using System.Collections.Generic;
using UnityEngine;

// The cutscenes: in Middle the guide, the spirit, the barriers and the mushroom's enigmas (the mushroom's
// event runs them all), the crow and the well (a game over); on every map's player the game over;
// in Princess the kiss, the heart and the credits; SceneUnfreeze, the three men.
public static partial class Scenes
{
	static partial void MiddleCutscenes()
	{
		// The mushroom sits in the map's ground (the glow mirrors by the sprite's parent).
		var mushroom = GameObject.Find("Mushroom");
		mushroom.transform.SetParent(Build.Obj("Ground").transform);
		mushroom.AddComponent<BoxCollider2D>().size = new Vector2(3f, 3.5f);
		Events(mushroom, 11, V(0, -2.3f), "CutsceneMushroom").AddComponent<Mushroom>();

		var navi = Build.Sprite("Navi", null, new Vector3(9, 5), 0.5f, 0.5f);
		var spirit = Build.Sprite("Spirit", null, new Vector3(0, 2.6f), 1f, 1.5f);
		spirit.transform.localScale = Vector3.zero;
		spirit.SetActive(false);
		Path("SpiritPath", "spirit_path", new Vector3(0, 2.6f), new Vector3(-1, 5), new Vector3(0, 9));
		Build.Set(navi.AddComponent<NaviMiddle>(), new
		{
			path = new[] { new Vector3(9, 5), new Vector3(5, 2), new Vector3(1.9f, -1.2f) },
			Spirit = spirit,
			Particles = GlowPrefab("NaviParticles"),
			Explode = ShatterPrefab("Explode", 0f),
			WhiteMaterial = new Material(Shader.Find("GUI/Text Shader")),
		});

		// Each barrier where the camera of OpenPath looks: east, west, south-east, the castle gate.
		var barriers = new Dictionary<string, Vector2> { ["RoviTritoni"] = V(8.7f, 2.5f), ["RoviFate"] = V(-8.7f, 2.5f), ["RoviSpriggan"] = V(8.7f, -3.5f), ["RoviCastello"] = V(0, 5.2f) };
		foreach (var barrier in barriers) Build.Sprite(barrier.Key, null, barrier.Value, 1.2f, 2.5f);

		var crow = Character("Crow", 12, V(-7.5f, -1), V(1.5f, -0.5f), "CutsceneCrow", 0.6f, 0.6f);
		crow.AddComponent<Animator>();
		crow.AddComponent<CrowBehaviour>().position = new Vector3(-13, 8);
		Character("Well", 13, V(-6, -4.5f), V(1.6f, 0), "CutsceneWell", 1.2f, 1.2f);
	}

	// The game over on the player's sprite (named as BreakBuild spares it), the shattered screen and the glow.
	static partial void PlayerCutscenes(GameObject player)
	{
		var sprite = player.GetComponent<PlayerController>().SpriteObject;
		sprite.name = "Player";
		Build.Table(sprite, "CutsceneGameOver");
		Build.Set(sprite.AddComponent<GameOver>(), new { Crush = ShatterPrefab("Crush", -5f), Particles = GlowPrefab("Particles") });
	}

	static partial void PrincessCutscenes()
	{
		var princess = Build.Obj("Princess", null, new Vector3(-5.5f, -3.2f));
		princess.AddComponent<BoxCollider2D>().size = new Vector2(4.5f, 2f);
		Events(princess, 1, V(2, 0), "CutscenePrincess").AddComponent<PrincessBehaviour>();

		// The close-up of the kiss where the camera looks then: the princess, then the prince who comes to her.
		var kiss = Build.Obj("Kiss", null, Vector3.zero, typeof(KissController));
		Build.Sprite("KissPrincess", kiss.transform, new Vector3(2, 0), 4f, 5f);
		Build.Sprite("KissPrince", kiss.transform, new Vector3(-6, 0), 4f, 5f);
		Path("KissPrincePath", "kiss_prince", new Vector3(-6, 0), new Vector3(-3, 0.4f), new Vector3(-0.5f, 0));

		Build.Sprite("heart", null, Vector3.zero, 2f, 2f).GetComponent<Renderer>().enabled = false;
		Path("HeartPath", "heart", new Vector3(0, -1), new Vector3(0.5f, 0.5f), new Vector3(0, 2));
	}

	// The three men the kiss unfroze fade in, then back to the castle.
	[Scene("SceneUnfreeze")]
	static void SceneUnfreeze()
	{
		Build.Fixtures();
		var men = new GameObject[3];
		for (int i = 0; i < 3; i++) men[i] = Build.Sprite("Man" + (i + 1), null, new Vector3(-4 + 4 * i, -1), 2f, 4f);
		Build.Set(men[0].AddComponent<Man1>(), new { Man2 = men[1], Man3 = men[2] });
	}

	// An object's event: its lines, its script, and where the player stands to start it.
	static GameObject Events(GameObject go, int id, Vector2 talk, string script)
	{
		Build.Table(go, script);
		Build.Set(go.AddComponent<XMLInterpreter>(), new { id, Script = Build.Text("Events/" + script) });
		go.AddComponent<CharacterMouseTrigger>().TalkPosition = talk;
		return go;
	}

	static void Path(string name, string pathName, params Vector3[] nodes)
	{
		Build.Set(Build.Obj(name, null, nodes[0], typeof(iTweenPath)).GetComponent<iTweenPath>(), new { pathName, nodes = new List<Vector3>(nodes) });
	}

	// BreakBuild with a hidden grid mesh of 4x4 quads to split into triangles.
	static GameObject ShatterPrefab(string name, float z) => Engine.NewPrefab(name, go =>
	{
		go.transform.position = new Vector3(0, 0, z);
		go.AddComponent<BreakBuild>();
		var mesh = new Mesh();
		var vertices = new List<Vector3>();
		var triangles = new List<int>();
		for (int y = 0; y <= 4; y++)
			for (int x = 0; x <= 4; x++) vertices.Add(new Vector3(x / 4f - 0.5f, y / 4f - 0.5f));
		for (int y = 0; y < 4; y++)
			for (int x = 0; x < 4; x++)
			{
				int i = y * 5 + x;
				triangles.AddRange(new[] { i, i + 5, i + 1, i + 1, i + 5, i + 6 });
			}
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		var fragment = Build.Obj("Fragment", go.transform, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(UVMapApplier), typeof(SplitMeshIntoTriangles));
		fragment.GetComponent<MeshFilter>().mesh = mesh;
		fragment.GetComponent<MeshRenderer>().enabled = false;
	});

	// GlowingSprite with the glow it finds by name and its sparks.
	static GameObject GlowPrefab(string name) => Engine.NewPrefab(name, go =>
	{
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<GlowingSprite>();
		Build.Sprite("glow_gameover", go.transform, Vector3.zero, 4f, 4f);
		Build.Obj("Sparks", go.transform, Vector3.zero, typeof(ParticleSystem));
	});
}
