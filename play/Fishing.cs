using System.Linq;
using UnityEngine;

// The fishing minigame: the merman on his rock with the rod and its line, the fish on the hook, the
// tug bar and the fatigue bar, the sea with its splashes. Back to Mermen when the player stops.
public static partial class Scenes
{
	[Scene("Fishing")]
	static void Fishing()
	{
		Build.Fixtures();

		// Each slot's item id: 10 is the shark, 13 the fisherman's trophy.
		int[] items = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 13 };
		float[] difficulties = { 0.35f, 0.4f, 0.4f, 0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.55f, 0.6f, 0.6f };

		// The merman: body and arm sprites by heir, the rod turning about its anchor, the rod tip.
		var merman = Build.Sprite("Merman", null, new Vector3(-6.5f, 0.5f, 0), 1.5f, 2.5f, typeof(PlayerSwitcherMerman));
		Build.Sprite("arm", merman.transform, new Vector3(0.5f, 0.5f, 0), 0.8f, 0.3f);
		Build.Set(merman.GetComponent<PlayerSwitcherMerman>(), new
		{
			bodySprites = Enumerable.Range(0, 7).Select(i => new Sprite("merman" + i, 150, 250)).ToArray(),
			armSprites = Enumerable.Range(0, 7).Select(i => new Sprite("arm" + i, 80, 30)).ToArray(),
		});
		var anchor = Build.Obj("anchor", null, new Vector3(-5.8f, 1f, 0));
		Build.Sprite("Rod", anchor.transform, new Vector3(1.3f, 1f, 0), 3f, 0.1f);
		var tip = Build.Obj("tip", anchor.transform, new Vector3(2.7f, 2f, 0));
		Build.Obj("Drop", null, new Vector3(-6f, 2.3f, 0), typeof(SpriteRenderer), typeof(Animator));

		// The line hangs from the tip through three vertices; the fish hangs from the last, "p3".
		var rope = new[] { new Vector3(-3f, 2.5f), new Vector3(-3f, 2f), new Vector3(-3f, 1.5f) }
			.Select((p, i) => Build.Obj("p" + (i + 1), null, p)).ToArray();
		var line = Build.Obj("Line", null, Vector3.zero, typeof(LineRenderer));
		// BezierPath is internal to the game's assembly: added and set by its type, as the inspector would.
		var bezier = line.AddComponent(typeof(Fish).Assembly.GetType("BezierPath"));
		bezier.GetType().GetField("controlPoints").SetValue(bezier, new[] { tip.transform }.Concat(rope.Select(r => r.transform)).ToArray());

		// Path 2 casts the line into the sea; path 3 pulls it out of the water.
		Transform[] Path(string name, params Vector3[] points) =>
			points.Select((p, i) => Build.Obj(name + "_" + i, null, p).transform).ToArray();
		var fisherman = Build.Obj("Fisherman", null, Vector3.zero, typeof(Fisherman)).GetComponent<Fisherman>();
		Build.Set(fisherman, new
		{
			ropeVertexes = rope,
			points2 = Path("cast", tip.transform.position, new Vector3(-1f, 2.5f), new Vector3(1f, 0f), new Vector3(2f, -3f)),
			points3 = Path("out", tip.transform.position, new Vector3(-2.5f, 3.2f), new Vector3(-1.5f, 3f), new Vector3(-1f, 2.5f)),
		});
		fisherman.points = fisherman.points2;

		// The tug bar: the cursor shows the fish in play, left when it is nearly caught.
		var fishBar = Build.Sprite("FishBar", null, new Vector3(0f, 4.5f, 0), 12f, 0.4f);
		var cursor = Build.Sprite("FishCursor", fishBar.transform, Vector3.zero, 0.6f, 0.6f).GetComponent<SpriteRenderer>();
		var fatigueFrame = Build.Sprite("FatigueBar", null, new Vector3(8.5f, 0f, 0), 0.5f, 4f);
		var bar = Build.Sprite("bar", fatigueFrame.transform, Vector3.zero, 0.4f, 3.8f);

		var fish = Build.Obj("Fish", null, rope[2].transform.position, typeof(Fish));
		Build.Sprite("FishSprite", fish.transform, new Vector3(0f, -0.4f, 0), 0.8f, 0.5f);
		Build.Table(fish, "Fish");
		Build.Set(fish.GetComponent<Fish>(), new
		{
			FishCursor = cursor,
			items,
			Difficulties = difficulties,
			sprites = items.Select(i => new Sprite("fish" + i, 80, 50)).ToArray(),
			CursorSprites = items.Select(i => new Sprite("cursor" + i, 60, 60)).ToArray(),
		});

		var game = Build.Obj("FishingGame", null, Vector3.zero, typeof(FishingGame));
		Build.Table(game, "FishingGame");
		Build.Set(game.GetComponent<FishingGame>(), new { FishCursor = cursor, MaxHue = 0.5f, fishBar, fatigueBar = bar });

		// The sea: its surface meshes and triggers made at Start, a splash prefab for what crosses it.
		var waterMesh = Engine.NewPrefab("WaterMesh", go => { go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); });
		var splash = Engine.NewPrefab("WaterSplash", go =>
		{
			go.AddComponent<ParticleSystem>();
			Build.Obj("Drops", go.transform, Vector3.zero, typeof(ParticleSystem));
		});
		var water = Build.Obj("Water", null, Vector3.zero, typeof(Water)).GetComponent<Water>();
		Build.Set(water, new
		{
			splash, watermesh = waterMesh, mat = new Material(Shader.Find("Sprites/Default")),
			SortingLayerOrder = 5, WaterLeft = -10f, WaterWidth = 20f, WaterTop = -1.5f, WaterBottom = -5.4f,
		});

		// What the catch throws up through the surface (the fisherman lets it rise, then puts it back).
		var body = Build.Obj("Splash", null, new Vector3(2f, -3.5f, 0), typeof(BoxCollider2D), typeof(Rigidbody2D));
		body.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		body.GetComponent<Rigidbody2D>().gravityScale = 0f;
	}
}
