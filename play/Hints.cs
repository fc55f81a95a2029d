using UnityEngine;
using UnityEngine.UI;

// The hints in Middle and Princess: the suggestions button (HintSystem), the fragment puzzle that unlocks a hint and the fairy who tells it.
public static partial class Scenes
{
	static partial void MapHints()
	{
		var canvas = GameObject.Find("MapCanvas").transform;
		var button = Build.Button("Suggestions", canvas, V(840, 340));
		var hints = button.gameObject.AddComponent<HintSystem>();
		Build.Table(button.gameObject, "MiddleHints");
		button.onClick.AddPersistentListener(hints, "Open");
		Build.Set(hints, new
		{
			ColorIcon = new Sprite("hint_color"),
			GrayIcon = new Sprite("hint_gray"),
			LightIcon = new Sprite("hint_light"),
			Minigame = Engine.NewPrefab("HintMinigame", HintMinigame),
			Fairy = Engine.NewPrefab("HintFairy", go => Build.Sprite("Fairy", go.transform, Vector3.zero, 0.8f, 0.8f, typeof(Animator)).GetComponent<SpriteRenderer>().sortingLayerName = "UI"),
			// The highest index whose condition holds is the current hint.
			Hints = new[]
			{
				new HintSystem.Hint { Condition = "", Map = "Middle", SubjectName = "Woodcutter", Correction = V(0.8f, 1.2f) },
				new HintSystem.Hint { Condition = "S[101]", Map = "Middle", SubjectName = "Woodcutter", Correction = V(0.8f, 1.2f), UseItem = true },
				new HintSystem.Hint { Condition = "S[102]", Map = "Princess", SubjectName = "PrincessSleeping" },
			},
		});
	}

	// The puzzle under the camera: the controller (on a child, which Start moves aside to slide in), its back button
	// and the slices it makes from the fragment prefab.
	static void HintMinigame(GameObject root)
	{
		var puzzle = Build.Obj("HintPuzzle", root.transform);
		Build.Sprite("HintBoard", puzzle.transform, new Vector3(0, 0, 0.5f), 7f, 7f).GetComponent<SpriteRenderer>().sortingLayerName = "UI";
		var controller = puzzle.AddComponent<HintMinigameController>();
		var back = Build.Button("HintBack", Build.Canvas("HintCanvas", root.transform, 60).transform, V(-840, -460), "Back", controller, "Cancel");
		Build.Set(controller, new
		{
			BackButton = back,
			ChildScale = 3f,
			FragmentPrefab = Engine.NewPrefab("HintFragment", go =>
			{
				go.AddComponent<SpawnCircleFragments>();
				go.GetComponent<LineRenderer>().positionCount = 7;
				Build.Set(go.GetComponent<SpawnCircleFragments>(), new { NormalColor = Color.white, HoverColor = Color.yellow, SelectedColor = new Color(0.5f, 1f, 0.5f) });
			}),
			Sprites = new[]
			{
				new HintMinigameController.ConditionalPuzzle { sprite = new Sprite("hint_puzzle1", 600, 600), condition = "", complexity = 3 },
				new HintMinigameController.ConditionalPuzzle { sprite = new Sprite("hint_puzzle2", 600, 600), condition = "S[101]", complexity = 4 },
			},
		});
	}
}
