/*
 * Builds the gnome enigma on one canvas: a column per entry of GnomeParts, each a scrollbar
 * stepping through six part images with arrows and a preview, plus the hints label, the tutorial
 * and the Complete, Exit and Help buttons. The Complete button's CompleteEnigmaGnome receives
 * every scrollbar with the solution, and Exit and Help reach it and the controller through
 * persistent listeners.
 */
using UnityEngine;
using UnityEngine.UI;

// The gnome enigma: four scrollbars choose the parts of the gnomes' house, the hints found so far beside them.
public static partial class Scenes
{
	/// <summary>
	/// The order here fixes the columns left to right and which Solution entry goes with each
	/// scrollbar.
	/// </summary>
	static readonly string[] GnomeParts = { "Roof", "Wall", "Chimney", "Floor" };

	[Scene("GnomesMinigame")]
	static void GnomesMinigame()
	{
		Build.Fixtures();
		var canvas = Build.Canvas("Enigma");
		var controller = canvas.gameObject.AddComponent<GnomesMinigameController>();

		var tutorial = Build.Obj("Tutorial", canvas.transform);
		Build.Table(tutorial, "GnomesTutorial");
		tutorial.AddComponent<TutorialController>().Texts = new[] { "Explain1", "Explain2", "Explain3" };

		var hints = Build.Label("Hints", canvas.transform, new Vector2(-650, 0), "", 24);
		Build.Table(hints.gameObject, "GnomesHints");
		hints.gameObject.AddComponent<GnomeMinigameHints>();

		var complete = Build.Button("Complete", canvas.transform, new Vector2(650, -400), "Complete");
		complete.spriteState = new SpriteState { pressedSprite = new Sprite("complete_pressed") };
		complete.image.sprite = new Sprite("complete");
		var enigma = complete.gameObject.AddComponent<CompleteEnigmaGnome>();
		complete.onClick.AddPersistentListener(enigma, "CompleteEnigma");
		Build.Button("Exit", canvas.transform, new Vector2(-650, -400), "Exit", enigma, "ExitEnigma");
		Build.Button("Help", canvas.transform, new Vector2(650, 400), "Help", controller, "StartTutorial");

		var scrollbars = new Scrollbar[GnomeParts.Length];
		// Columns sit 200 apart: -300, -100, 100, 300.
		for (int i = 0; i < GnomeParts.Length; i++)
			scrollbars[i] = GnomeScrollbar(GnomeParts[i], canvas.transform, new Vector2(-300 + i * 200, 0));
		// One Solution value per scrollbar, in GnomeParts order.
		Build.Set(enigma, new { Scrollbars = scrollbars, Solution = new float[] { 2, 4, 1, 3 } });
		controller.FirstSelected = scrollbars[0];
	}

	// A column: the up arrow, the scrollbar with its six parts, the down arrow and the preview of the part chosen.
	static Scrollbar GnomeScrollbar(string part, Transform parent, Vector2 position)
	{
		var column = Build.Ui(part, parent, position, new Vector2(180, 800));
		var preview = Build.Ui(part + "Preview", column, new Vector2(0, -350), new Vector2(150, 150), typeof(Image)).GetComponent<Image>();
		var bar = Build.Ui(part + "Scrollbar", column, Vector2.zero, new Vector2(60, 500), typeof(Image), typeof(Scrollbar));
		var scrollbar = bar.GetComponent<Scrollbar>();
		// Six steps make the scrollbar's value snap to multiples of 0.2, from 0 to 1; it starts at
		// 1.
		scrollbar.numberOfSteps = 6;
		scrollbar.size = 0.2f;
		scrollbar.value = 1f;
		var handler = bar.gameObject.AddComponent<ScrollbarHandler>();
		scrollbar.onValueChanged.AddPersistentListener(handler, "OnValueChange");

		// The part images number as many as the steps, one per value.
		var parts = new GameObject[scrollbar.numberOfSteps];
		for (int p = 0; p < parts.Length; p++)
		{
			// Images stack 80 apart from 200 down to -200; sprites are named by the lower-case
			// part and index, such as roof0 for the first roof.
			var image = Build.Ui(part + p, bar, new Vector2(0, 200 - p * 80), new Vector2(70, 70), typeof(Image)).GetComponent<Image>();
			image.sprite = new Sprite(part.ToLower() + p);
			image.gameObject.AddComponent<ButtonHelper>().image = preview;
			parts[p] = image.gameObject;
		}
		Build.Set(handler, new
		{
			Sound = new SoundEffect { Clip = new AudioClip("scroll") },
			PartList = parts,
			button_up = GnomeArrow(part + "Up", column, new Vector2(0, 320), handler, "ScrollUp"),
			button_down = GnomeArrow(part + "Down", column, new Vector2(0, -270), handler, "ScrollDown"),
		});
		return scrollbar;
	}

	static Button GnomeArrow(string name, Transform parent, Vector2 position, ScrollbarHandler handler, string method)
	{
		// No label, and the named ScrollbarHandler method is wired as its click listener.
		var arrow = Build.Button(name, parent, position, null, handler, method);
		arrow.image.sprite = new Sprite("arrow");
		arrow.spriteState = new SpriteState { pressedSprite = new Sprite("arrow_pressed") };
		return arrow;
	}
}
