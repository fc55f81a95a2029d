/*
 * Builds the cooking scene: a screen canvas holds the fire, mix and ingredient buttons and four
 * ingredient-element buttons, each made by CookingButton, while the pot, the ladle and the Pluf
 * animator stay world sprites. The mix button gets the ladle's StartItweenOnLoad and each element
 * the Pluf animator, and the game controller receives the fire and mix buttons and the elements.
 */
using UnityEngine;
using UnityEngine.UI;

// The Spriggan's kitchen: the cook who advises, the pot with its ladle, the cooking buttons and the mixing timer.
public static partial class Scenes
{
	[Scene("Cooking")]
	static void Cooking()
	{
		Build.Fixtures();

		var cook = Build.Sprite("Spriggan", null, new Vector3(-5f, 1f, 0), 2f, 3f, typeof(AdviceList));
		Build.Table(cook, "CookingAdvice");
		Build.Sprite("Pot", null, new Vector3(0, -1f, 0), 3f, 2f);
		var pluf = Build.Sprite("Pluf", null, new Vector3(0, 0, 0), 2f, 1f, typeof(Animator)).GetComponent<Animator>();
		var ladle = Build.Sprite("Ladle", null, new Vector3(0, 0.5f, 0), 0.5f, 2f, typeof(Animator), typeof(StartItweenOnLoad), typeof(LadleController));

		var canvas = Build.Canvas("CookingMenu");
		canvas.gameObject.AddComponent<SprigganMenuController>();
		var fire = CookingButton<CookingFire>("FireButton", canvas.transform, new Vector2(-600, -400));
		var mix = CookingButton<CookingMix>("MixButton", canvas.transform, new Vector2(-200, -400));
		mix.ladle = ladle.GetComponent<StartItweenOnLoad>();
		// The mix button carries its own AudioSource with the stir clip.
		mix.gameObject.AddComponent<AudioSource>().clip = new AudioClip("stir", 2f);
		CookingButton<CookingIngredient>("IngredientButton", canvas.transform, new Vector2(200, -400));
		string[] names = { "Fish", "Carrot", "Potato", "Herb" };
		// ids runs parallel to names, one id per element button.
		int[] ids = { Ingredients.Fish, Ingredients.Carrot, Ingredients.Potato, Ingredients.Herb };
		var elements = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Elements sit 300 apart from -450: -450, -150, 150, 450.
			var element = CookingButton<CookingIngredientElement>(names[i], canvas.transform, new Vector2(-450 + i * 300, -250));
			Build.Set(element, new { id = ids[i], PlufAnimator = pluf });
			elements[i] = element.gameObject;
		}

		var timer = Build.Ui("Timer", canvas.transform, new Vector2(600, 300), new Vector2(150, 150), typeof(Image), typeof(TimerCooking));
		Build.Label("Seconds", timer, Vector2.zero, "0", 60);

		var game = Build.Obj("GameController", null, default, typeof(SprigganGameController));
		Build.Table(game, "CookingGame");
		Build.Set(game.GetComponent<SprigganGameController>(), new { FireButton = fire.gameObject, MixButton = mix.gameObject, Ingredients = elements });
	}

	// A cooking button: its X marker (first child) and highlight cursor, both hidden; a click calls Handle.
	static T CookingButton<T>(string name, Transform parent, Vector2 position) where T : CookingBehaviour
	{
		// No label and no target, so Button adds no Text child and no listener: the X stays the
		// first child and Handle is the only click listener.
		var button = Build.Button(name, parent, position);
		Build.Ui("X", button.transform, Vector2.zero, new Vector2(80, 80), typeof(Image)).GetComponent<Image>().enabled = false;
		Build.Ui("Cursor", button.transform, new Vector2(0, 70), new Vector2(60, 60), typeof(Image)).GetComponent<Image>().enabled = false;
		var behaviour = button.gameObject.AddComponent<T>();
		button.onClick.AddPersistentListener(behaviour, "Handle");
		return behaviour;
	}
}
