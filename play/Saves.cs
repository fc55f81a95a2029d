using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The save slots scene: the loading messages, the slot list, the slot detail, the confirm menu and the cloud sync.
public static partial class Scenes
{
	static readonly string[] SlotNames = { "Slot1", "Slot2", "Slot3" };

	[Scene("Load")]
	static void Load()
	{
		Build.Camera();
		Build.EventSystem();
		Build.Cover();

		// The cloud save sync and the sign-in it listens to; both live on across scenes.
		Build.Set(Build.Obj("SaveSyncManager").AddComponent<SaveSyncManager>(), new { StoredStrings = SlotNames });
		Build.Obj("PlayfabManager", null, default, typeof(PlayfabManager));

		var canvas = Build.Canvas("LoadCanvas");
		var controller = canvas.gameObject.AddComponent<LoadSceneController>();

		// The loading messages: a text in a mask, coloured by its ColorDelegator.
		var mask = Build.Ui("TutorialMask", canvas.transform, new Vector2(0, -300), new Vector2(1600, 120), typeof(RectMask2D));
		var text = Build.Ui("TutorialText", mask, Vector2.zero, new Vector2(1600, 120), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
		Build.Set(text.gameObject.AddComponent<ColorDelegator>(), new { Reference = text, Color = Color.white });
		var tutorial = Build.Set(mask.gameObject.AddComponent<LoadingScreenTutorial>(), new { TextComponent = text });

		// The strip that slides: the slot list on screen, the slot detail one screen to the right.
		var slider = Build.Ui("SlotSlider", canvas.transform, Vector2.zero, new Vector2(Screen.width, Screen.height));
		var list = Build.Ui("SelectingSlots", slider, Vector2.zero, new Vector2(Screen.width, Screen.height));
		Button first = null;
		for (int i = 0; i < SlotNames.Length; i++)
		{
			var slot = Build.Button(SlotNames[i], list, new Vector2(-600 + 600 * i, 50), "Slot " + (i + 1));
			var saveSlot = PreviewSlot(slot.gameObject, SlotNames[i]);
			slot.onClick.AddPersistentListener(saveSlot, "Select");
			first = first ?? slot;
		}
		var back = Build.Button("Back", list, new Vector2(0, -350), "Back", controller, "Back");

		var detail = Build.Ui("SlotDetail", slider, new Vector2(Screen.width * 2, 0), new Vector2(Screen.width, Screen.height));
		PreviewSlot(Build.Ui("DetailSlot", detail, new Vector2(0, 150), new Vector2(600, 340), typeof(Image)).gameObject, "");
		var play = Build.Button("Play", detail, new Vector2(-350, -200), "Play", controller, "LoadGame");
		Build.Button("Delete", detail, new Vector2(350, -200), "Delete", controller, "OpenConfirm");
		var backDetail = Build.Button("BackDetail", detail, new Vector2(0, -350), "Back", controller, "ToSlotList");

		var confirm = Build.Ui("ConfirmMenu", canvas.transform, Vector2.zero, new Vector2(800, 400), typeof(Image));
		Build.Label("Question", confirm, new Vector2(0, 100), "Delete this save?");
		Build.Button("Yes", confirm, new Vector2(-200, -80), "Yes", controller, "Destroy");
		var no = Build.Button("No", confirm, new Vector2(200, -80), "No", controller, "CloseConfirm");
		confirm.gameObject.SetActive(false);

		Build.Set(controller, new
		{
			Tutorial = tutorial,
			SelectingSlots = list, FirstActiveSelectingSlots = first.gameObject, BackSelectingSlots = back.gameObject,
			SlotDetail = detail, FirstActiveSlotDetail = play.gameObject, BackSlotDetail = backDetail.gameObject,
			ConfirmMenu = confirm, FirstActiveConfirmMenu = no.gameObject, BackSlotConfirmMenu = no.gameObject,
			SlotSlider = slider,
		});
	}

	// A slot's picture: a preview for each milestone reached (none, 371, 462, 544, 644), or none for an empty slot.
	static SaveSlot PreviewSlot(GameObject go, string slotName)
	{
		var previews = new Sprite[5];
		for (int i = 0; i < previews.Length; i++) previews[i] = new Sprite("Preview" + i, 600, 340);
		return Build.Set(go.AddComponent<SaveSlot>(), new { SlotName = slotName, Previews = previews, NoImage = new Sprite("NoImage", 600, 340) });
	}
}
