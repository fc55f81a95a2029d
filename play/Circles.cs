using System.Collections.Generic;
using UnityEngine;

// The wish rings puzzle (CircleMinigame1..4) and the mushroom cutscene that lights a ring for each one solved.
public static partial class Scenes
{
	// Each puzzle: its victory switch, the slices of layer 0 (layer n has SlicesCount * 2^n) and each ring's starting turn in slices.
	static readonly Dictionary<string, (int victory, int slices, int[] starts)> circlePuzzles = new Dictionary<string, (int, int, int[])>
	{
		["CircleMinigame1"] = (370, 4, new[] { 2, -3, 5 }),
		["CircleMinigame2"] = (460, 4, new[] { -3, 5, -7, 4 }),
		["CircleMinigame3"] = (541, 6, new[] { 4, -2, 9 }),
		["CircleMinigame4"] = (640, 6, new[] { -5, 7, -11, 6 }),
	};

	// Rings centred on the screen (the drag angles are taken around the screen centre), the inner ring on top.
	[Scene("CircleMinigame1"), Scene("CircleMinigame2"), Scene("CircleMinigame3"), Scene("CircleMinigame4")]
	static void CircleMinigame(string name)
	{
		var puzzle = circlePuzzles[name];
		Build.Fixtures();
		Build.Obj("OverlappingLayer", null, Vector3.zero, typeof(OverlappingLayer));

		var wish = Build.Sprite("wish", null, new Vector3(0, 0, -0.5f), 0.6f, 0.6f, typeof(Animator));
		wish.GetComponent<SpriteRenderer>().sortingOrder = 20;
		Build.Obj("particles", wish.transform, Vector3.zero, typeof(ParticleSystem));

		var path = Build.Obj("wish_path", null, Vector3.zero, typeof(iTweenPath)).GetComponent<iTweenPath>();
		path.pathName = "wish_path";
		path.nodes = new List<Vector3> { new Vector3(4.5f, 0), new Vector3(6f, 1.5f), new Vector3(7.5f, 1f), new Vector3(9f, 2.5f) };

		// The street the wish leaves by: a click on it (or Help) shows the hint path.
		var street = Build.Obj("street", null, new Vector3(4.5f, 0), typeof(CircleDrawPath));
		Build.Set(street.AddComponent<BoxCollider2D>(), new { offset = new Vector2(2.5f, 1f), size = new Vector2(5f, 3f) });
		Build.Set(street.GetComponent<CircleDrawPath>(), new { SortingLayerName = "Default", SortingOrder = 0 });

		var white = Build.Sprite("white_fade", null, new Vector3(0, 0, -1), 19.2f, 10.8f);
		white.GetComponent<SpriteRenderer>().sortingOrder = 30;
		white.GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, 0);

		// The rings get their Circle before the settings do, so the settings' Start (which selects the first ring) comes after theirs.
		var root = Build.Obj("Circles");
		for (int i = 0; i < puzzle.starts.Length; i++)
		{
			float radius = 1.4f + 0.9f * i;
			var ring = Build.Sprite("ring" + (i + 1), root.transform, Vector3.zero, radius * 2, radius * 2, typeof(Circle));
			ring.GetComponent<SpriteRenderer>().sortingOrder = 10 - i;
			ring.AddComponent<CircleCollider2D>().radius = radius;
			Build.Set(ring.GetComponent<Circle>(), new { LayerId = i + 1, CorrectPosition = 0, StartingRotation = puzzle.starts[i] });
		}
		var center = Build.Sprite("center", root.transform, Vector3.zero, 1.2f, 1.2f, typeof(CircleCenter));
		center.GetComponent<SpriteRenderer>().sortingOrder = 11;
		center.AddComponent<CircleCollider2D>().radius = 0.6f;

		var settings = root.AddComponent<CircleSettings>();
		Build.Table(root, "CircleSettings");
		Build.Set(settings, new { LayerCount = puzzle.starts.Length, SlicesCount = puzzle.slices, VictorySwitch = puzzle.victory, TripTime = 9f, PerfectAchievement = "perfect_wish" });
	}

	// One light, glow and particle system per ring puzzle, lit by the victory switches in order.
	[Scene("Mushroom")]
	static void Mushroom()
	{
		Build.Fixtures();
		Build.Sprite("Mushroom", null, new Vector3(0, -1.5f), 3f, 3f);
		Build.Sprite("Speaker", null, new Vector3(-4f, -2.5f), 1f, 2f);
		var elements = Build.Obj("Elements");
		var lights = new GameObject[4];
		var glows = new GameObject[4];
		var particles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			var at = new Vector3(-4.5f + 3f * i, 3f);
			lights[i] = Build.Sprite("light" + (i + 1), elements.transform, at, 1.5f, 1.5f);
			glows[i] = Build.Sprite("glow" + (i + 1), elements.transform, at, 2f, 2f);
			particles[i] = Build.Obj("particles" + (i + 1), elements.transform, at, typeof(ParticleSystem));
		}
		var scene = Build.Obj("MushroomCutScene", null, Vector3.zero, typeof(MushroomCutScene));
		Build.Table(scene, "MushroomCutScene");
		Build.Set(scene.GetComponent<MushroomCutScene>(), new
		{
			lights, glows, particles,
			SwitchList = new[] { circlePuzzles["CircleMinigame1"].victory, circlePuzzles["CircleMinigame2"].victory, circlePuzzles["CircleMinigame3"].victory, circlePuzzles["CircleMinigame4"].victory },
			TargetMapName = "Middle",
		});
	}
}
