/*
 * Builds the three map scenes and the parts they share. Each builder starts with MapBase, which
 * builds the fixtures and camera follow, the walkable polygon from one or more rings, the player,
 * the tap marker, the icon parent and the HUD. The builder then adds characters through Character
 * and exits through Exit. Exit looks up the OnMapIcons object that MapBase creates, so it must run
 * after MapBase. The calls to MapHints and the cutscene partial methods come last, after the scene
 * is complete.
 */
using UnityEngine;

// The maps: Middle (the hub), FirstMap (a small map) and Princess (the castle, with its two teleports).
// Hints and cutscenes (play/Hints.cs, play/Cutscenes.cs) add their parts through the partial methods
// at the end of each builder.
public static partial class Scenes
{
	/// <summary>
	/// By C#'s rules, a partial method with no implementation is dropped together with every call
	/// to it.
	/// </summary>
	static partial void MapHints();
	static partial void MiddleCutscenes();
	static partial void PrincessCutscenes();
	static partial void PlayerCutscenes(GameObject player);

	static Vector2 V(float x, float y) => new Vector2(x, y);

	[Scene("Middle")]
	static void Middle()
	{
		// The arguments are spawn, camera min and max, the map height given to Prospective, and
		// the rings. The second ring lies inside the first, around where the Mushroom stands.
		MapBase(V(0.88f, -3.2f), V(-1.11f, -1.88f), V(1.11f, 1.88f), 6.88f,
			new[] { V(-9.5f, -6.2f), V(9.5f, -6.2f), V(9.5f, 5.8f), V(-9.5f, 5.8f) },
			new[] { V(-1.5f, -1.2f), V(1.5f, -1.2f), V(1.5f, 1.2f), V(-1.5f, 1.2f) });
		Build.Sprite("Mushroom", null, new Vector3(0, 0.5f, 0), 3f, 3.5f);
		// z of -1 puts the foreground in front of the z 0 objects.
		Build.Sprite("Foreground", null, new Vector3(0, -6.5f, -1), 20f, 1f, typeof(Foreground));

		var woodcutter = Character("Woodcutter", 1, V(-5, 2), V(1.5f, -0.8f), "MapWoodcutter", 1.2f, 2f);
		woodcutter.AddComponent<Animator>();
		Build.Set(woodcutter.AddComponent<ChangeAnimation>(), new
		{
			Animations = new[]
			{
				new ChangeAnimation.ConditionalAnimation { condition = "", animation = "Idle" },
				new ChangeAnimation.ConditionalAnimation { condition = "S[102]", animation = "Happy" },
			}
		});
		var flower = Character("Flower", 2, V(6, -4.5f), V(-0.9f, 0), "MapFlower", 0.6f, 0.6f);
		flower.AddComponent<HideIf>().Condition = "_[0]";
		Character("Bush", 3, V(6, 3.5f), V(-1.5f, -0.5f), "MapBush", 1.5f, 1.2f);

		// Each spawn lies inside the target's walkable area. For example, Princess's spawn 9,-3 is
		// inside its courtyard ring, which spans x 2..12 and y -5..0.
		Exit("ExitCastle", V(0, 5.5f), V(3, 1), "Princess", V(9, -3));
		Exit("ExitWest", V(-9.2f, -3), V(1, 3), "FirstMap", V(4.5f, -2));
		MapHints();
		MiddleCutscenes();
	}

	[Scene("FirstMap")]
	static void FirstMap()
	{
		// This map has a single ring and calls no hint or cutscene methods.
		MapBase(V(0, -2.5f), V(-0.5f, -1), V(0.5f, -1), 5f,
			new[] { V(-6, -4.5f), V(6, -4.5f), V(6, 0), V(-6, 0) });
		Character("Sign", 1, V(-3, 0.3f), V(1.2f, -1.2f), "MapSign", 0.8f, 1f);
		Exit("ExitEast", V(5.7f, -2.25f), V(1, 4.5f), "Middle", V(-8, -3));
	}

	// The castle: the courtyard with the door (CastleTeleport, into the bedroom) and the bedroom
	// with the bed (PrincessTeleport), two walkable rings.
	[Scene("Princess")]
	static void Princess()
	{
		// The two rings don't touch (the courtyard spans x 2..12, the bedroom x -9..0), so only
		// the teleports link them. The spawn 4,-3 is in the courtyard.
		MapBase(V(4, -3), V(0.6f, -1), V(2.4f, 0), 5f,
			new[] { V(2, -5), V(12, -5), V(12, 0), V(8, 2), V(6, 2), V(2, 0) },
			new[] { V(-9, -5), V(0, -5), V(0, -1), V(-9, -1) });
		Build.Sprite("Castle", null, new Vector3(7, 3, 1), 6f, 4f);
		Build.Sprite("Bed", null, new Vector3(-6.5f, -3.5f, 1), 3f, 1.5f);
		// The two sprites use the same S[650] term, one plain and one with == 0.
		Build.Sprite("PrincessSleeping", null, new Vector3(-6.5f, -3.2f, 0), 2f, 0.8f, typeof(HideIf)).GetComponent<HideIf>().Condition = "S[650]";
		Build.Sprite("PrincessAwake", null, new Vector3(-4.5f, -3, 0), 1f, 2f, typeof(HideIf)).GetComponent<HideIf>().Condition = "S[650] == 0";

		// A null map turns UseSpawnPosition off; the teleport's own goal and arrive fields take
		// over.
		Build.Set((CastleTeleport)Exit("CastleDoor", V(7, 0.5f), V(2, 1), null, default, typeof(CastleTeleport)),
			new { goal = V(7, 1.4f), arrive = V(-1, -3), FadeTime = 1.5f });
		Build.Set((PrincessTeleport)Exit("BedSide", V(-5, -3), V(0.5f, 3), null, default, typeof(PrincessTeleport)),
			new { goal = V(-6.5f, -3.9f), arrive = V(-3, -3) });
		Exit("ExitEast", V(11.7f, -3), V(1, 4), "Middle", V(0, 2.8f));
		MapHints();
		PrincessCutscenes();
	}

	// What every map holds: fixtures, camera follow, the walkable area, the player, the default item
	// lines, the tap marker and the items button.
	static void MapBase(Vector2 spawn, Vector2 cameraMin, Vector2 cameraMax, float height, params Vector2[][] area)
	{
		var camera = Build.Fixtures(spawn);
		Build.Set(camera.gameObject.AddComponent<CameraFollow>(), new { minXAndY = cameraMin, maxXAndY = cameraMax });

		var walkable = Build.Obj("Walkable");
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		walkable.layer = 2;
		var polygon = walkable.AddComponent<PolygonCollider2D>();
		// Each ring becomes one path of the same collider; params lets Middle pass two rings and
		// FirstMap one.
		for (int i = 0; i < area.Length; i++) polygon.SetPath(i, area[i]);
		walkable.AddComponent<PolyNav2D>().masterCollider = polygon;

		Player(spawn, height);
		Build.Table(Build.Obj("DefaultItemDialogues"), "MapDefaultItems").gameObject.AddComponent<DefaultItemDialoguesProvider>();
		Build.Sprite("TapMarker", null, Vector3.zero, 0.5f, 0.3f, typeof(Animator), typeof(TouchHandler));
		// Exit finds this object by name to hold its icons.
		Build.Obj("OnMapIcons");

		var hud = Build.Canvas("MapCanvas", null, 10);
		var open = Build.Button("OpenItems", hud.transform, V(840, -460), "Items");
		open.onClick.AddPersistentListener(open.gameObject.AddComponent<ItemMenuOpener>(), "Open");
	}

	// A character: its sprite and collider, its event script and lines, and where the player stands to talk.
	static GameObject Character(string name, int id, Vector2 position, Vector2 talk, string script, float width, float height)
	{
		var go = Build.Sprite(name, null, position, width, height, typeof(BoxCollider2D));
		Build.Table(go, script);
		// One script name serves both tables: MapWoodcutter loads the table MapWoodcutter and the
		// text Events/MapWoodcutter.
		Build.Set(go.AddComponent<XMLInterpreter>(), new { id, Script = Build.Text("Events/" + script) });
		go.AddComponent<CharacterMouseTrigger>().TalkPosition = talk;
		return go;
	}

	// A trigger the player walks into (Teleport to Map, or the given kind), with its arrow on the map.
	static Teleport Exit(string name, Vector2 position, Vector2 size, string map, Vector2 spawn, System.Type kind = null)
	{
		var go = Build.Obj(name, null, position);
		var box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = true;
		// The kind must derive from Teleport, or this cast throws InvalidCastException.
		var teleport = (Teleport)go.AddComponent(kind ?? typeof(Teleport));
		Build.Set(teleport, new { Map = map, UseSpawnPosition = map != null, SpawnPosition = spawn });
		var icon = Build.Sprite(name + "Icon", GameObject.Find("OnMapIcons").transform, position, 0.6f, 0.6f, typeof(Animator), typeof(OnMapIcon));
		// Every exit icon gets the same ID, 1.
		icon.GetComponent<OnMapIcon>().ID = 1;
		return teleport;
	}

	// The player: walking (mouse, keyboard, forced), its sprite named by frame, the held item.
	static GameObject Player(Vector2 position, float mapHeight)
	{
		var player = Build.Obj("Player", null, position);
		var body = player.AddComponent<Rigidbody2D>();
		body.isKinematic = true;
		// A 2-high box raised by 1 spans y 0..2, so its bottom edge sits at the player's origin.
		Build.Set(player.AddComponent<BoxCollider2D>(), new { size = new Vector2(1, 2), offset = new Vector2(0, 1) });
		var controller = player.AddComponent<PlayerController>();
		player.AddComponent<PlayerKeyboardControls>();
		player.AddComponent<MenuClickOpener>();
		Build.Set(player.AddComponent<Prospective>(), new { MaxSize = 1.1f, MinSize = 0.7f, MapHeight = mapHeight });
		// Copies MoveSpeed into the agent, so pathing and the controller use one speed.
		controller.agent.maxSpeed = controller.MoveSpeed;

		var sprite = Build.Sprite("PlayerSprite", player.transform, new Vector3(0, 1, 0), 1.2f, 2f, typeof(Animator), typeof(SpriteOrdering));
		sprite.GetComponent<SpriteRenderer>().sprite = new Sprite("prince_stand", 120, 200);
		controller.SpriteObject = sprite;

		// There are 24 sprites, item0 to item23, so an item id indexes its sprite directly.
		var items = new Sprite[24];
		for (int i = 0; i < items.Length; i++) items[i] = new Sprite("item" + i, 60, 60);
		var hand = Build.Sprite("ItemInHand", sprite.transform, Vector3.zero, 0.6f, 0.6f, typeof(ItemInHand));
		hand.GetComponent<SpriteRenderer>().sprite = null;
		hand.GetComponent<ItemInHand>().ItemSprites = items;

		// At y 2.6 it sits above the top of the collider, at 2.
		var head = Build.Obj("ItemOnHead", player.transform, new Vector3(0, 2.6f, 0), typeof(ItemOnHead));
		Build.Set(head.GetComponent<ItemOnHead>(), new
		{
			ItemsSource = hand.GetComponent<ItemInHand>(),
			ItemContainerSprite = Build.Sprite("Balloon", head.transform, Vector3.zero, 1f, 1f).GetComponent<SpriteRenderer>(),
			ItemSprite = Build.Sprite("Item", head.transform, Vector3.zero).GetComponent<SpriteRenderer>(),
		});
		// Cutscenes are added last, when the sprite, hand and head already exist.
		PlayerCutscenes(player);
		return player;
	}
}
