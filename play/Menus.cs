using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The title with its intro movie, the options, the account and achievements pages, and the prefabs of the
// in-game menu (for the map scenes) and of the ratings popup.
public static partial class Scenes
{
	[Scene("Intro")]
	static void Intro()
	{
		Build.Camera();
		Build.EventSystem();
		Build.Cover();
		// The managers that live across scenes start with the title, so the sign-in answers before the slots show.
		Build.Obj("FacebookManager", null, default, typeof(FacebookManager));
		Build.Obj("PlayfabManager", null, default, typeof(PlayfabManager));
		Build.Set(Build.Obj("SaveSyncManager").AddComponent<SaveSyncManager>(), new { StoredStrings = SlotNames });
		Build.Obj("AnalyticsManager", null, default, typeof(AnalyticsManager));

		var movie = Build.Obj("Movie", null, default, typeof(CrossPlatformMoviePlayer)).GetComponent<CrossPlatformMoviePlayer>();
		var mobile = Build.Obj("MobileMovie", movie.transform, default, typeof(MobileMoviePlayer));
		mobile.GetComponent<MobileMoviePlayer>().MoviePath = "Intro.mp4";
		mobile.SetActive(false);
		var desktop = Build.Obj("DesktopMovie", movie.transform, default, typeof(MovieTexturePlayer)).GetComponent<MovieTexturePlayer>();
		Build.Set(desktop, new { SortingLayer = "UI", SortingOrder = 10, playOnStart = false });
		Build.Set(movie, new { MobilePlayer = mobile.GetComponent<MobileMoviePlayer>(), DesktopPlayer = desktop });
		var main = Build.Obj("MainMenu", null, default, typeof(MainMenuController)).GetComponent<MainMenuController>();
		main.MoviePlayer = movie;

		// The title's pages slide by the animator's MenuIndex; the arrows and Horizontal step through them.
		var canvas = Build.Canvas("TitleMenu");
		var pages = Build.Ui("Pages", canvas.transform, Vector2.zero, new Vector2(1200, 600), typeof(Animator), typeof(ScrollingMenu));
		var scrolling = Build.Set(pages.GetComponent<ScrollingMenu>(), new { InitialValue = 0, MinValue = 0, MaxValue = 2 });
		Build.Button("Left", canvas.transform, new Vector2(-800, 0), "<", scrolling, "DecreaseIndex");
		Build.Button("Right", canvas.transform, new Vector2(800, 0), ">", scrolling, "IncreaseIndex");
		// A button on each page: Play (the save slots), Options, then Account and Achievements.
		string[] scenes = { "Load", "Options", "Account", "Achievements" };
		for (int i = 0; i < 3; i++) Build.Ui("Page" + (i + 1), pages, new Vector2(1200 * i, 0), new Vector2(1200, 600));
		for (int i = 0; i < scenes.Length; i++)
		{
			string name = i == 0 ? "Play" : scenes[i];
			Build.Button(name, pages.GetChild(Math.Min(i, 2)), new Vector2(0, i < 2 ? 0 : 300 - 120 * i), name, main, "GoTo", scenes[i]);
		}
	}

	[Scene("Options")]
	static void Options()
	{
		var canvas = Page("Options").transform;
		Dropdown<QualitySwitcher>("Quality", canvas, 300);
		var resolution = Dropdown<ResolutionSwitcher>("Resolution", canvas, 200);
		resolution.onValueChanged.AddPersistentListener(resolution.GetComponent<ResolutionSwitcher>(), "OnValueChanged");
		Build.Table(Dropdown<LanguageSwitcher>("Language", canvas, 100).gameObject, "MenusLanguages");
		Dropdown<GameDifficultySwitcher>("Difficulty", canvas, 0, Enum.GetNames(typeof(GameDifficulty)));

		var mixer = new AudioMixer("Mixer");
		string[] volumes = { "Music", "Effects" };
		for (int i = 0; i < volumes.Length; i++)
		{
			var slider = Build.Ui(volumes[i], canvas, new Vector2(100, -100 - i * 100), new Vector2(400, 40), typeof(Slider), typeof(VolumeSetter));
			var setter = Build.Set(slider.GetComponent<VolumeSetter>(), new { mixer = new AudioMixerGroup(mixer, volumes[i]), ParameterName = volumes[i] + "Volume" });
			slider.GetComponent<Slider>().onValueChanged.AddPersistentListener(setter, "SetVolume");
			Translate(Build.Label(volumes[i] + "Title", canvas, new Vector2(-400, -100 - i * 100), volumes[i]), volumes[i]);
		}

		// The button row: the help tooltip and Back, laid out by AlignUIElements.
		var row = Build.Ui("Buttons", canvas, new Vector2(0, -400), new Vector2(1200, 100), typeof(AlignUIElements));
		var tooltip = AdditionalDefaultControls.CreateTooltip(new DefaultControls.Resources { standard = new Sprite("UISprite") });
		tooltip.transform.SetParent(row, false);
		Translate(tooltip.GetComponentInChildren<Text>(true), "Tooltip");
		var back = (RectTransform)canvas.Find("Back");
		back.SetParent(row, false);
		Build.Set(row.GetComponent<AlignUIElements>(), new { Offset = new Vector2(-200, 0), Distance = new Vector2(400, 0), Elements = new[] { (RectTransform)tooltip.transform, back } });
	}

	[Scene("Account")]
	static void Account() => Page("Account", typeof(MainMenuController).Assembly.GetType("Facebook.Unity.Example.AccessTokenMenu"));

	[Scene("Achievements")]
	static void Achievements() => Page("Achievements");

	// A settings page: its title, and Back, which returns to the map it came from (or to the title).
	static Canvas Page(string title, params Type[] components)
	{
		Build.Camera();
		Build.EventSystem();
		Build.Cover();
		var canvas = Build.Canvas(title);
		foreach (var type in components) canvas.gameObject.AddComponent(type);
		Build.Table(canvas.gameObject, "MenusLanguages");
		Translate(Build.Label("Title", canvas.transform, new Vector2(0, 450), title, 50), title);
		var back = Build.Obj("BackToTitle", null, default, typeof(BackToTitle)).GetComponent<BackToTitle>();
		Translate(Build.Button("Back", canvas.transform, new Vector2(0, -400), "Back", back, "Back"), "Back");
		return canvas;
	}

	// The label (or the button's label) shows the key's text from the table on its canvas, in the current language.
	static void Translate(Component label, string key) => label.GetComponentInChildren<Text>(true).gameObject.AddComponent<TranslatedText>().Key = key;

	// A dropdown with its caption, its switcher and the options the inspector gives it; a label names it.
	static Dropdown Dropdown<T>(string name, Transform canvas, float y, params string[] options) where T : Component
	{
		var rt = Build.Ui(name, canvas, new Vector2(100, y), new Vector2(400, 60), typeof(Image), typeof(Dropdown));
		var dropdown = rt.GetComponent<Dropdown>();
		dropdown.captionText = Build.Label("Label", rt, Vector2.zero);
		foreach (var option in options) dropdown.options.Add(new Dropdown.OptionData(option));
		rt.gameObject.AddComponent<T>();
		Translate(Build.Label(name + "Title", canvas, new Vector2(-400, y), name), name);
		return dropdown;
	}

	// The in-game menu, part of the Menu prefab: the "menu" button on the map's HUD opens it (inactive until then).
	static void GameMenu(GameObject root)
	{
		root.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		var canvas = Build.Canvas("InGameMenu", root.transform, 60);
		var menu = canvas.gameObject.AddComponent<InGameMenu>();
		Build.Table(canvas.gameObject, "MenusInGame");
		string[] buttons = { "Resume", "Options", "Account", "Achievements", "Titles", "Facebook", "Share", "FAQ", "ContactUs", "Walkthrough", "Rating", "Ratings" };
		for (int i = 0; i < buttons.Length; i++)
			Translate(Build.Button(buttons[i], canvas.transform, new Vector2(i < 6 ? -200 : 200, 300 - i % 6 * 110), buttons[i], menu, i == 0 || i == 6 ? buttons[i] : "To" + buttons[i]), buttons[i]);
		menu.FirstElement = canvas.transform.Find("Resume").gameObject;
		canvas.gameObject.SetActive(false);

		Build.Obj("FacebookManager", root.transform, default, typeof(FacebookManager));
		var hud = Build.Canvas("HUD", root.transform, 40);
		Build.Button("menu", hud.transform, new Vector2(860, 440), "Menu", canvas.gameObject, "SetActive", true);
	}

	// The ratings popup: five stars (a click votes) and Confirm or Close.
	static void Ratings(GameObject root)
	{
		Build.CanvasOn(root, 70);
		var ratings = root.AddComponent<RatingsController>();
		Build.Label("Question", root.transform, new Vector2(0, 200), "Do you like the game?");
		var stars = Build.Ui("Stars", root.transform, Vector2.zero, new Vector2(500, 100), typeof(RatingStars)).GetComponent<RatingStars>();
		stars.OnRating = new RatingStars.RatingEvent();
		stars.OnRating.AddPersistentListener(ratings, "SetVote");
		Sprite on = new Sprite("star_on"), off = new Sprite("star_off");
		stars.Stars = new RatingStars.Star[5];
		for (int k = 0; k < stars.Stars.Length; k++)
			stars.Stars[k] = new RatingStars.Star
			{
				Component = Build.Ui("Star" + (k + 1), stars.transform, new Vector2(-200 + k * 100, 0), new Vector2(80, 80), typeof(Image)).GetComponent<Image>(),
				DisabledSprite = off, EnabledSprite = on,
			};
		Build.Button("Confirm", root.transform, new Vector2(-200, -200), "Confirm", ratings, "Confirm");
		Build.Button("Close", root.transform, new Vector2(200, -200), "Not now", ratings, "Close");
	}
}
