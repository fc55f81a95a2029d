using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The scene builders by name, and the prefabs the scenes share (what UILoader instantiates, the loading canvas).
public static partial class Scenes
{
	public static void Register()
	{
		foreach (var method in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			foreach (var scene in method.GetCustomAttributes<SceneAttribute>())
				Engine.Scenes[scene.Name] = () => method.Invoke(null, method.GetParameters().Length == 0 ? null : new object[] { scene.Name });
		Engine.NewPrefab("MessageSystem", MessageSystem);
		Engine.NewPrefab("Menu", Menu);
		Engine.NewPrefab("Icons", Icons);
		Engine.NewPrefab("LoadingCanvas", LoadingCanvas);
		Engine.NewPrefab("RatingsController", Ratings);
	}

	// MessageFacade and its four parts: the info box, the dialogue balloon, the choices and the global message.
	static void MessageSystem(GameObject root)
	{
		Build.CanvasOn(root, 50);
		Build.Set(root.AddComponent<MessageFacade>(), new { TutorialSprite = new Sprite("tutorial"), ItemSprite = new Sprite("item") });

		var info = Build.Ui("InfoBox", root.transform, Vector2.zero, new Vector2(600, 200), typeof(Image));
		Build.Label("Text", info, Vector2.zero);
		Build.Ui("Image", info, new Vector2(-250, 50), new Vector2(80, 80), typeof(Image));

		var message = Build.Ui("Message", root.transform, Vector2.zero, new Vector2(400, 150), typeof(Image));
		var balloon = message.gameObject.AddComponent<BalloonMessageController>();
		Build.Set(balloon, new
		{
			ThinkingIcon = new Sprite("thinking"), NormalIcon = new Sprite("talking"), DefaultIcon = new Sprite("speaker"), Margin = 30f,
			Icon = Build.Ui("Icon", message, Vector2.zero, new Vector2(80, 80), typeof(Image)).gameObject,
			TextComponent = Build.Label("Text", message, Vector2.zero).gameObject,
			Tab = Build.Ui("Tab", message, new Vector2(0, -75), new Vector2(40, 40), typeof(Image)).gameObject,
		});

		var choices = Build.Ui("Choices", root.transform, Vector2.zero, new Vector2(400, 280), typeof(Image), typeof(ChoicesController));
		var controller = choices.GetComponent<ChoicesController>();
		string[] select = { "SelectFirst", "SelectSecond", "SelectThird", "SelectForth" };
		for (int i = 0; i < select.Length; i++)
			Build.Button("Choice" + (i + 1), choices, new Vector2(0, 90 - i * 100), "", controller, select[i]);

		var global = Build.Ui("GlobalMessage", root.transform, Vector2.zero, new Vector2(1200, 200), typeof(TextMeshProUGUI));
	}

	// The inventory, an Item child for each item id named by the key of its name in the Items table; and the in-game menu.
	static void Menu(GameObject root)
	{
		GameMenu(Build.Obj("GameMenu", root.transform));
		Build.Table(root, "Items");
		root.AddComponent<ItemsMenu>();
		var names = root.GetComponent<TranslationManager>();
		for (int id = 0; id < 24; id++)
		{
			var item = Build.Sprite("item" + id, root.transform, Vector3.zero, 1f, 1f, typeof(BoxCollider2D), typeof(Item));
			item.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
			Build.Obj("Label", item.transform, new Vector3(0, -0.7f, 0), typeof(TextMeshPro));
		}
	}

	// The balloon icon over whoever the interpreter names.
	static void Icons(GameObject root)
	{
		// Out of sight until it follows a subject, so its click box stays out of the way.
		root.transform.position = new Vector3(0, 1000, 0);
		root.AddComponent<global::Icons>();
		root.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		var icon = Build.Sprite("Icon", root.transform, Vector3.zero, 0.5f, 0.5f, typeof(Animator));
		icon.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
	}

	static void LoadingCanvas(GameObject root)
	{
		var canvas = Build.Canvas("Canvas", root.transform, 90);
		var image = Build.Ui("Loading", canvas.transform, new Vector2(860, -440), new Vector2(100, 100), typeof(Image)).GetComponent<Image>();
		root.AddComponent<global::LoadingCanvas>().ImageComponent = image;
	}
}
