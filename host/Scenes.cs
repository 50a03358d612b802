/*
 * Registers a builder for every scene name the game loads and builds each scene from blank UI and
 * sprite objects. Register must run first, since it also calls Prefabs.RegisterAll. The
 * level-select and game builders are shared and take the world as a parameter. Helpers at the top
 * give every UI object a RectTransform and fixed child names such as Text and Message, which
 * Commands' name lookups depend on. Game scenes in test mode also fill themselves with a small
 * level made from the registered prefabs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;
using static Prefabs;

/// <summary>
/// Builders for the scenes the scripts name: only the objects, components and field values the
/// scenes' scripts read, blank art. The services kept across scenes are in every scene; the
/// duplicate checks remove the second copy.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Prefabs.RegisterAll();
		EngineHost.RegisterScene("StartScene", StartScene);
		EngineHost.RegisterScene("WorldsScene", WorldsScene);
		// Three level-select names and four game-scene names map onto two builders, told apart by
		// their LevelsWorlds value.
		EngineHost.RegisterScene("LevelsScene", () => LevelsScene(LevelsWorlds.simple));
		EngineHost.RegisterScene("UnderwaterLevelsScene", () => LevelsScene(LevelsWorlds.underwater));
		EngineHost.RegisterScene("SpaceLevelsScene", () => LevelsScene(LevelsWorlds.space));
		EngineHost.RegisterScene("GameLevelScene", () => GameScene(LevelsWorlds.simple));
		EngineHost.RegisterScene("UnderwaterScene", () => GameScene(LevelsWorlds.underwater));
		EngineHost.RegisterScene("SpaceScene", () => GameScene(LevelsWorlds.space));
		EngineHost.RegisterScene("QuestOnTheGround", () => GameScene(LevelsWorlds.sQuest));
		EngineHost.RegisterScene("EditorScene", EditorScene);
	}

	// ---- pieces ----

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		// RectTransform comes first, so the object is a UI object from creation, before the other
		// components are added.
		Type[] all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		return Go(name, parent, all);
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, Transform parent, string label)
	{
		Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		// Each button's caption is a child object named Text.
		Label("Text", b.transform, label);
		return b;
	}

	static Toggle Tgl(string name, Transform parent, bool on)
	{
		Toggle t = UI(name, parent, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
		t.isOn = on;
		return t;
	}

	static GameObject Dialog(string name, Transform parent)
	{
		// Dialogs start inactive; a command shows one by clicking "Name.SetActive true".
		GameObject go = UI(name, parent, typeof(Image));
		go.SetActive(false);
		return go;
	}

	static Image Faded(string name, Transform parent)
	{
		Image img = UI(name, parent, typeof(Image)).GetComponent<Image>();
		// The image is white at zero alpha, so it is invisible until a script fades it in, and
		// Show lists it as "alpha 0.00".
		img.color = new Color(1f, 1f, 1f, 0f);
		return img;
	}

	static GameObject MainCamera()
	{
		GameObject go = Go("Main Camera", null, typeof(Camera));
		// The MainCamera tag lets Camera.main find this camera, which Commands.Pointer relies on.
		// At z -10 it faces the z 0 plane where every level piece sits.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		return go;
	}

	static AudioSource Audio(Transform parent, string name, float seconds)
	{
		AudioSource a = Go(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		// This is a blank mono clip at 44100 samples a second, so 90 seconds is 3,969,000 samples.
		a.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		return a;
	}

	static void Services()
	{
		GameObject go = Go("SoundManager", null);
		SoundManager sm = go.AddComponent<SoundManager>();
		sm.music = new[] { Audio(go.transform, "Music1", 90f), Audio(go.transform, "Music2", 120f) };
		sm.sound = Audio(go.transform, "Sound", 1f);
		sm.truckMove = Audio(go.transform, "TruckEngine", 2f);
		// These are clips of 0.1 s, 0.5 s and 1 s at the same sample rate.
		sm._buttonClick = AudioClip.Create("click", 4410, 1, 44100, false);
		sm._newStar = AudioClip.Create("new star", 22050, 1, 44100, false);
		sm._win = AudioClip.Create("win", 44100, 1, 44100, false);
		Go("BaseService", null, typeof(BaseService));
		Go("AdsController", null, typeof(AdsController));
	}

	static Transform Canvas()
	{
		return UI("Canvas", null, typeof(EventSystemChecker)).transform;
	}

	static void GoldStars(Transform canvas)
	{
		Label("GoldStars", canvas, "0").gameObject.AddComponent<GoldenStarsShow>();
	}

	static PurchaseUI Purchase(Transform canvas)
	{
		GameObject go = UI("PurchaseUI", canvas, typeof(Image));
		// A clear image that takes no raycasts, so the purchase root never blocks clicks on what
		// lies beneath it.
		go.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
		go.GetComponent<Image>().raycastTarget = false;
		PurchaseUI ui = go.AddComponent<PurchaseUI>();
		ui.shop = Dialog("Shop", go.transform);
		ShopDialog shop = ui.shop.AddComponent<ShopDialog>();
		string[] titles = { "No ads", "10 gold stars", "25 gold stars", "50 gold stars", "100 gold stars" };
		shop.shopButtons = new Button[titles.Length];
		for (int i = 0; i < titles.Length; i++)
		{
			GameObject pack = UI("Pack" + i, ui.shop.transform);
			Label("Title", pack.transform, titles[i]);
			// ShowPrice's indx equals the pack's position, so price label i sits beside
			// shopButtons[i].
			Label("Price", pack.transform, "").gameObject.AddComponent<ShowPrice>().indx = i;
			shop.shopButtons[i] = Btn("Buy", pack.transform, "Buy");
			shop.shopButtons[i].gameObject.AddComponent<ButtonBuy>();
		}
		shop.restore = Btn("RestoreButton", ui.shop.transform, "Restore purchases");
		GameObject dialog = Dialog("Dialog", go.transform);
		ui.dialog = dialog.AddComponent<DialogMessageUI>();
		ui.dialog.dialogText = Label("Message", dialog.transform, "");
		// includeInactive is needed because the dialog is already inactive, and a plain
		// GetComponentInChildren skips components on inactive objects.
		ui.dialog.buttonGrayText = Btn("GrayButton", dialog.transform, "").GetComponentInChildren<Text>(true);
		ui.dialog.buttonBlueText = Btn("BlueButton", dialog.transform, "").GetComponentInChildren<Text>(true);
		ui.openLevelDialog = Dialog("OpenLevelDialog", go.transform);
		OpenLevelDialog old = ui.openLevelDialog.AddComponent<OpenLevelDialog>();
		Label("Message", ui.openLevelDialog.transform, "Open this level?");
		old.byGoldStarButton = Btn("ByGoldStar", ui.openLevelDialog.transform, "For a gold star");
		old.byVideoButton = Btn("ByVideo", ui.openLevelDialog.transform, "Watch a video");
		ui.errorDialog = Dialog("ErrorDialog", go.transform);
		Label("Message", ui.errorDialog.transform, "Purchase failed");
		return ui;
	}

	// ---- StartScene ----

	static void StartScene()
	{
		MainCamera();
		Services();
		Transform canvas = Canvas();
		GameObject menu = UI("StartMenu", canvas);
		StartMenuUI ui = menu.AddComponent<StartMenuUI>();
		// The play caption stays empty; its text comes through LocalizedText with the key "Play".
		Btn("PlayButton", menu.transform, "").GetComponentInChildren<Text>(true).gameObject.AddComponent<LocalizedText>().localizedKey = "Play";
		ui.buttonMusik = Btn("MusicButton", menu.transform, "Music");
		ui.buttonSound = Btn("SoundButton", menu.transform, "Sound");
		ui.buttonReview = Btn("ReviewButton", menu.transform, "Rate us").gameObject;
		ui.testButton = Btn("TestButton", menu.transform, "Test").gameObject;
		ui.newInfoMoreGamesIco = UI("NewInfoIcon", Btn("MoreGamesButton", menu.transform, "More games").transform, typeof(Image));
		// Buttons without fields are still built, so commands can find them by name and Show can
		// list them.
		Btn("TwitterButton", menu.transform, "Twitter");
		Btn("CreditsButton", menu.transform, "Credits");
		Btn("LeaderboardButton", menu.transform, "Leaderboard");
		Btn("ResetButton", menu.transform, "Reset all data");
		ui.creditsDialog = Dialog("CreditsDialog", canvas);
		Label("Credits", ui.creditsDialog.transform, "A puzzle game: draw, drive, deliver.").gameObject.AddComponent<CreditsText>();
		ui.moreGamesDialog = Dialog("MoreGamesDialog", canvas);
		Label("Message", ui.moreGamesDialog.transform, "More games from us");
		SocialShare share = menu.AddComponent<SocialShare>();
		share.rateDialog = Dialog("RateDialog", canvas);
		Label("Message", share.rateDialog.transform, "Rate the game and get 5 gold stars!");
		GameExit exit = menu.AddComponent<GameExit>();
		exit.exitDialog = Dialog("ExitDialog", canvas);
		exit.exitDialog.AddComponent<ExitDialog>();
		Label("Message", exit.exitDialog.transform, "Exit the game?");
		// The exit component shares the rate and more-games dialogs built above rather than owning
		// copies.
		exit.rateDialog = share.rateDialog;
		exit.moreGamesDialog = ui.moreGamesDialog;

		GameObject board = Dialog("LeaderboardPopup", canvas);
		LeaderboardController lc = board.AddComponent<LeaderboardController>();
		GameObject border = UI("Border", board.transform, typeof(Image));
		// The leaderboard's private serialized fields are filled through Set; its rows are made
		// from the LeaderboardItem prefab.
		Set(lc, "_myBorder", border.transform);
		Set(lc, "_txtLoading", Label("Loading", border.transform, ""));
		Set(lc, "_imgCups", new Sprite[0]);
		Set(lc, "_itemPrefabs", LeaderboardItem);
		lc.parentItem = UI("List", border.transform);
		GameObject changeName = Dialog("ChangeNamePopup", canvas);
		Label("Message", changeName.transform, "Your name:");
		Set(lc, "_changeNamePopup", changeName);

		Label("ScreenSize", canvas, "").gameObject.AddComponent<ScreenSize>();
		Label("Console", canvas, "").gameObject.AddComponent<tConsole>();
	}

	// ---- WorldsScene ----

	static GameObject StarsCount(string name, Transform parent, LevelsWorlds world)
	{
		GameObject go = UI(name, parent, typeof(Image));
		go.AddComponent<StarsCountShow>().world = world;
		Label("Count", go.transform, "0");
		return go;
	}

	static void WorldsScene()
	{
		MainCamera();
		Services();
		Transform canvas = Canvas();
		GameObject menu = UI("WorldsMenu", canvas);
		WorldsSceneUI ui = menu.AddComponent<WorldsSceneUI>();
		GameObject ground = Btn("GroundWorld", menu.transform, "Ground").gameObject;
		// Only the ground world has no lock, key or fade icons. Underwater and space both get
		// children with the same three names, so a bare "Lock" resolves to the first one in scene
		// order.
		StarsCount("GroundStars", ground.transform, LevelsWorlds.simple);
		GameObject water = Btn("UnderwaterWorld", menu.transform, "Underwater").gameObject;
		ui.waterStarView = StarsCount("UnderwaterStars", water.transform, LevelsWorlds.underwater);
		ui.uwLockIco = UI("Lock", water.transform, typeof(Image));
		ui.uwKeyIco = UI("Key", water.transform, typeof(Image));
		ui.uwFadekIco = UI("Fade", water.transform, typeof(Image));
		// Only the underwater fade icon carries the lock message.
		Label("LockMessage", ui.uwFadekIco.transform, "").gameObject.AddComponent<StarsCountMsg>();
		GameObject space = Btn("SpaceWorld", menu.transform, "Space").gameObject;
		ui.spaceStarView = StarsCount("SpaceStars", space.transform, LevelsWorlds.space);
		ui.spLockIco = UI("Lock", space.transform, typeof(Image));
		ui.spKeyIco = UI("Key", space.transform, typeof(Image));
		ui.spFadekIco = UI("Fade", space.transform, typeof(Image));
		ui.noAdsIco = UI("NoAdsIcon", menu.transform, typeof(Image));
		ui.buttonShop = Btn("ShopButton", menu.transform, "Shop");
		Btn("BackButton", menu.transform, "Back");
		GoldStars(canvas);
		Purchase(canvas);
	}

	// ---- level select ----

	static ScrollMenu Pages(string name, Transform parent, int pages)
	{
		GameObject go = UI(name, parent);
		ScrollMenu menu = go.AddComponent<ScrollMenu>();
		menu.buttonLeft = Btn("LeftButton", go.transform, "<");
		menu.buttonRight = Btn("RightButton", go.transform, ">");
		menu.menuContainer = UI("Pages", go.transform);
		for (int i = 0; i < pages; i++)
		{
			GameObject page = UI("Page" + (i + 1), menu.menuContainer.transform);
			// There are twelve level buttons per page, numbered across pages: page 2 (i = 1) holds
			// Level12 to Level23, so five pages give Level0 to Level59.
			for (int j = 0; j < 12; j++) Btn("Level" + (i * 12 + j), page.transform, "");
		}
		GameObject dots = UI("PageDots", go.transform);
		menu.mpoints = dots.AddComponent<MenuPoints>();
		// Five page dots, numbered 0 to 4, are made whatever the page count.
		for (int i = 0; i < 5; i++) UI("Dot" + (i + 1), dots.transform, typeof(Image)).AddComponent<PointMenu>().number = i;
		return menu;
	}

	static void LevelsScene(LevelsWorlds world)
	{
		MainCamera();
		Services();
		Transform canvas = Canvas();
		GameObject go = UI("LevelSelect", canvas);
		LevelsUIHandle handle = go.AddComponent<LevelsUIHandle>();
		handle.world = world;
		handle.levelsMenu = Pages("Levels", go.transform, 5);
		// Only the ground world has quests: a one-page menu that tabs switch in.
		if (world == LevelsWorlds.simple)
		{
			handle.questMenu = Pages("Quests", go.transform, 1);
			GameObject tabs = UI("Tabs", go.transform);
			TabPanel panel = tabs.AddComponent<TabPanel>();
			panel.activeShift = 10f;
			panel.simpleScrollMenu = handle.levelsMenu;
			panel.questScrollMenu = handle.questMenu;
			Btn("LevelsTab", tabs.transform, "Levels").gameObject.AddComponent<Tab>().scroll = handle.levelsMenu.gameObject;
			Btn("QuestsTab", tabs.transform, "Quests").gameObject.AddComponent<Tab>().scroll = handle.questMenu.gameObject;
		}
		GoldStars(canvas);
		Purchase(canvas);
	}

	// ---- game scenes ----

	static void GameScene(LevelsWorlds kind)
	{
		bool underwater = kind == LevelsWorlds.underwater, space = kind == LevelsWorlds.space, quest = kind == LevelsWorlds.sQuest;
		// The canvas is built before the camera because the camera's screenshot images are
		// parented to it.
		Transform canvas = Canvas();
		GameObject cam = MainCamera();
		Screenshoot shot = cam.AddComponent<Screenshoot>();
		shot.img = Faded("Screenshot", canvas);
		shot.doneIco = Faded("DoneIcon", canvas);
		// Space uses CameraFollow2; the other worlds get CameraFollow with pointsX 0 and 18.
		if (space) cam.AddComponent<CameraFollow2>();
		else cam.AddComponent<CameraFollow>().pointsX = new[] { 0, 18 };
		Services();

		GameObject magnifier = Go("Magnifier", null);
		GameObject menuLine = At(Go("MenuLine", null), 0f, -4f);
		GameObject draw = Go("DrawManager", null, typeof(InputSystem));
		BoxCollider2D area = draw.AddComponent<BoxCollider2D>();
		// The drawing area is 18 by 9, with its centre raised by 0.5, so it covers x -9 to 9 and y
		// -4 to 5. Its bottom edge meets MenuLine at y -4.
		area.size = new Vector2(18f, 9f);
		area.offset = new Vector2(0f, 0.5f);
		DrawLineManager dlm = draw.AddComponent<DrawLineManager>();
		dlm.menuPosition = menuLine.transform;
		// The line prefab is handed over directly, not loaded through Resources.
		dlm.DrawLinePrefab = Line;
		dlm.extCamera = magnifier;
		dlm.underwaterMode = underwater;
		dlm.spaceMode = space;
		draw.AddComponent<PathfinderController>().pathPointPrefab = PathPoint;
		Go("LineRecorder", null, typeof(RecorderDrawLines));
		Go("HintLines", null).AddComponent<DrawHelpLines>().DrawLinePrefab = Line;
		GameObject marker = Go("DrawPoint", null, typeof(SpriteRenderer), typeof(DrawPointView));
		marker.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		GameObject links = Go("YoutubeLinks", null);
		// Index 1 holds the only link; the other entries stay empty.
		links.AddComponent<YoutubeLinks>().youtubeLinks = new[] { "", "https://www.youtube.com/watch?v=hint-level-1", "" };

		GameObject counter = Go("EndCounter", null);
		EndCounter ec = counter.AddComponent<EndCounter>();
		ec.sprites = new Sprite[3];
		for (int i = 0; i < 3; i++)
		{
			ec.sprites[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
			// The three blank sprites are named "1", "2" and "3".
			ec.sprites[i].name = (i + 1).ToString();
		}
		ec.go = Go("Digit", counter.transform, typeof(SpriteRenderer));

		GameObject gc = Go("GameController", null);
		GameController controller = gc.AddComponent<GameController>();

		GameObject stars = UI("StarsCounter", canvas, typeof(Image));
		stars.AddComponent<GameSceneStars>();
		// The counter starts at 5, the number of stars a level starts with.
		Label("Count", stars.transform, "5");

		GameObject uiGo = UI("GameUI", canvas);
		GameUIHandle ui = uiGo.AddComponent<GameUIHandle>();
		ui.recButtonState = Tgl("RecordToggle", uiGo.transform, false);
		// The record toggle is shared by GameUIHandle and the recording controller.
		uiGo.AddComponent<EveryPlayController>().recButton = ui.recButtonState;
		Button restart = Btn("RestartButton", uiGo.transform, "Restart"), home = Btn("HomeButton", uiGo.transform, "Home");
		controller.helpButton = Btn("HelpButton", uiGo.transform, "Help").gameObject;
		Btn("LeftButton", uiGo.transform, "<");
		Btn("RightButton", uiGo.transform, ">");
		Btn("UpButton", uiGo.transform, "^");
		ui.askDialog = Dialog("AskDialog", canvas);
		Label("Message", ui.askDialog.transform, "Need a hint?");
		ui.errorDialog = Dialog("ErrorDialog", canvas);
		Label("Message", ui.errorDialog.transform, "No connection");
		ui.askAdsDialog = Dialog("AskVideoDialog", canvas).transform;
		// These two dialogs are scaled to zero as well as being inactive.
		ui.askAdsDialog.localScale = Vector3.zero;
		Label("Message", ui.askAdsDialog, "Watch a video to see the hint?");
		ui.noAdsAvailableDialog = Dialog("NoVideoDialog", canvas).transform;
		ui.noAdsAvailableDialog.localScale = Vector3.zero;
		Label("Message", ui.noAdsAvailableDialog, "No video available now");

		GameObject help = Dialog("HelpDialog", canvas);
		controller.helpDialog = help.GetComponent<Image>();
		HelpDialog hd = help.AddComponent<HelpDialog>();
		help.AddComponent<HelpPanel>();
		// This is a sprite with a box collider inside the UI dialog, placed at local (7.5, 4).
		hd.youtubeHit = At(Go("YoutubeLogo", help.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)), 7.5f, 4f);
		hd.youtubeHit.AddComponent<YoutubeLogo>().youtubeurl = "https://www.youtube.com/watch?v=hint-level-1";
		Btn("CloseButton", help.transform, "Close");

		GameObject win = Dialog("WinDialog", canvas);
		controller.winDialog = win;
		WinDialog wd = win.AddComponent<WinDialog>();
		wd.levelNumber = Label("LevelNumber", win.transform, "");
		wd.stars = UI("WinStars", win.transform);
		if (quest)
		{
			wd.stars.AddComponent<Text>();
		}
		else
		{
			// A level starts with 5 stars and can collect its own: room for 8.
			for (int i = 0; i < 8; i++)
			{
				GameObject star = UI("Star" + (i + 1), wd.stars.transform);
				GameStar gs = star.AddComponent<GameStar>();
				gs.image = Faded("Image", star.transform);
				gs.image.transform.localScale = Vector3.zero;
			}
		}
		wd.playButton = Btn("PlayButton", win.transform, "Play recording");
		wd.playButton.gameObject.AddComponent<WinDialogPlayButton>();
		Btn("NextButton", win.transform, "Next");
		Btn("ShareButton", win.transform, "Share");

		GameObject settings = UI("Settings", canvas);
		Button music = Btn("MusicButton", settings.transform, "Music"), sound = Btn("SoundButton", settings.transform, "Sound");
		Button play = Btn("PlayRecordButton", settings.transform, "Play recording");
		// Playback of a recording starts disabled, so Show prints it as "[button, disabled]".
		play.interactable = false;
		if (kind == LevelsWorlds.simple)
		{
			// The ground world gets the animated SettingsPanel, and Show prints its open and
			// isOpen bools.
			settings.AddComponent<Animator>();
			SettingsPanel sp = settings.AddComponent<SettingsPanel>();
			sp.music = music;
			sp.sound = sound;
			sp.playButton = play;
			sp.help = controller.helpButton;
			// The game's other buttons, locked while the panel is open.
			sp.panelButtons = new[] { restart, home };
			Btn("ShowRecordsButton", settings.transform, "Recorder");
		}
		else
		{
			SettingsPanelType2 sp = settings.AddComponent<SettingsPanelType2>();
			sp.music = music;
			sp.sound = sound;
			sp.playButton = play;
			// Other worlds slide the panel between x 0 (open) and 300 (closed). It starts at 300,
			// closed, and its Settings button sits on the canvas, outside the panel.
			sp.openPosition = 0f;
			sp.closePosition = 300f;
			sp.buttonSettings = Btn("SettingsButton", canvas, "Settings").GetComponent<RectTransform>();
			settings.GetComponent<RectTransform>().anchoredPosition = new Vector2(300f, 0f);
		}

		if (kind == LevelsWorlds.simple)
		{
			// The finger hints exist only in the ground world.
			UI("TruckHint", canvas, typeof(Image)).AddComponent<FingerFlash>();
			UI("DrawHint", canvas, typeof(Image)).AddComponent<HelpFingerLevel2>();
		}
		if (space)
		{
			// The joystick is placed at world position (7, -4.5).
			GameObject stick = At(Go("Joystick", null, typeof(SpriteRenderer)), 7f, -4.5f);
			stick.AddComponent<SpaceControll>().arrowsView = Go("Arrows", stick.transform, typeof(SpriteRenderer));
		}
		if (quest)
		{
			GameObject gsm = Go("GameSceneManager", null);
			GameSceneManager manager = gsm.AddComponent<GameSceneManager>();
			manager.startMessage = Label("StartMessage", canvas, "Every line costs a star").gameObject;
			GameObject flash = UI("FlashMessage", canvas);
			FlashMessage fm = flash.AddComponent<FlashMessage>();
			fm.images = new[] { Faded("Flash", flash.transform) };
			fm.text = Label("Text", flash.transform, "Saved");
			fm.flashTime = 0.5f;
			// The flash message starts inactive. The disk fader takes no raycasts, so clicks pass
			// through it to the dialog buttons.
			flash.SetActive(false);
			manager.flashMessage = fm;
			manager.endGameDialog = Dialog("EndGameDialog", canvas);
			GameObject disk = UI("DiskDialog", canvas);
			DiskDialog dd = disk.AddComponent<DiskDialog>();
			dd.fader = Faded("Fader", disk.transform);
			dd.fader.raycastTarget = false;
			dd.dialog = Dialog("Dialog", disk.transform);
			Btn("SaveButton", dd.dialog.transform, "Save");
			dd.load = Btn("LoadButton", dd.dialog.transform, "Load");
			Btn("DiskButton", canvas, "Disk");
			Label("EndGameCounter", canvas, "").gameObject.AddComponent<EndGameCounter>();
		}

		if (GameController.isTestMode)
		{
			// The editor's test level: what a scene holds before a level is loaded into it.
			Level("Wall", 0f, -4.5f, 18f, 1f);
			// The pieces line up. The 18 by 1 wall spans y -5 to -4, and the truck's 2 by 1 box
			// centred at -3.5 rests on it. The cargo's 0.6 box centred at -2.7 spans -3.0 to -2.4,
			// sitting on the truck's top at -3.0.
			Level(space ? "SpaceTruck" : "Truck", -6f, -3.5f, 1f, 1f);
			Level("Cargo", -6f, -2.7f, 1f, 1f);
			Level("Target", 6f, -3.6f, 1f, 1f);
			Level("Star", 0f, 1.5f, 1f, 1f);
			Level("Bomb", 3f, -3.7f, 1f, 1f);
			Level("Block", -2f, 3f, 1f, 1f);
		}
	}

	static void Level(string prefab, float x, float y, float sx, float sy)
	{
		// Loads the registered prefab by path. The copy is named with "(Clone)", which
		// Commands.Find accepts.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + prefab));
		go.transform.position = new Vector3(x, y, 0f);
		// Scale multiplies the prefab's collider size, so Wall's default unit box becomes 18 by 1.
		go.transform.localScale = new Vector3(sx, sy, 1f);
	}

	// ---- EditorScene ----

	static void EditorScene()
	{
		GameObject cam = MainCamera();
		// The editor scene builds no services, and its Screenshoot gets no images.
		cam.AddComponent<Screenshoot>();
		Transform canvas = Canvas();
		GameObject editor = Go("Editor", null, typeof(InputSystem));
		EditorController ec = editor.AddComponent<EditorController>();
		ec.objectSelectColor = Color.green;
		GameObject buttons = UI("EditButtons", canvas);
		buttons.AddComponent<EditorButtons>();
		Btn("ScaleUpButton", buttons.transform, "+");
		Btn("ScaleDownButton", buttons.transform, "-");
		Btn("RotateButton", buttons.transform, "Rotate");
		Btn("DeleteButton", buttons.transform, "Delete");
		// Both scale toggles start on.
		ec.toggleHigh = Tgl("HeightToggle", buttons.transform, true);
		ec.toggleWidth = Tgl("WidthToggle", buttons.transform, true);
		GameObject system = UI("SystemPanel", canvas);
		EditorSystemPanel esp = system.AddComponent<EditorSystemPanel>();
		esp.openPositionPoint = 0f;
		esp.closePositionPoint = -200f;
		// The system panel slides between 0 (open) and -200 and starts at -200, closed. The object
		// panel mirrors it on the other side, between 0 and 200, starting at 200.
		system.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, 0f);
		foreach (string b in new[] { "Save", "Load", "Reset", "Exit" }) Btn(b + "Button", system.transform, b);
		GameObject objects = UI("ObjectPanel", canvas);
		ObjectPanel op = objects.AddComponent<ObjectPanel>();
		op.openPositionPoint = 0f;
		op.closePositionPoint = 200f;
		objects.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, 0f);
	}
}
