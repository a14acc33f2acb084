// The start's scenes: the launch scene, every scene the flow XML names and the prefabs the scripts load, each with just
// the components and fields the scripts look up or are given, blank art. Program and the tests use it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers the game's scenes and prefabs with the engine stand-in and finds objects on screen.
/// World units are screen pixels around the centre (the main camera is orthographic, size 384, on a 1024x768 screen).
/// </summary>
public static class Scenes
{
	/// <summary>The free room's pack (RalvezaCst.FREE_PACK_LIST), put on the replacement server by PutFiles.</summary>
	public const string FreePack = RalvezaCst.MOM_DAD_PACK_NAME;

	/// <summary>The rooms in room-index order: scene, flow action, house button, HouseMenuController.ButtonIDs value, pack, next room's pack.</summary>
	static readonly (string scene, string action, string button, int id, string pack, string nextPack)[] Rooms =
	{
		("RalvezaRoom", "RALVEZA_PUZZLE_ROOM", "RalvezaButton", 0, "", "RosiePack"),
		("RosieRoom", "ROSIE_PUZZLE_ROOM", "RosieButton", (int)HouseMenuController.ButtonIDs.BtnRosiesRoom, "RosiePack", "MomDadPack"),
		("ParentsRoom", "PARENTS_PUZZLE_ROOM", "ParentsButton", (int)HouseMenuController.ButtonIDs.BtnParentsRoom, "MomDadPack", "BathroomPack"),
		("BathroomRoom", "BATHROOM_PUZZLE_ROOM", "BathroomButton", (int)HouseMenuController.ButtonIDs.BtnBathroom, "BathroomPack", "KitchenPack"),
		("KitchenRoom", "KITCHEN_PUZZLE_ROOM", "KitchenButton", (int)HouseMenuController.ButtonIDs.BtnKitchen, "KitchenPack", "LivingRoomPack"),
		("LivingRoom", "LIVINGROOM_PUZZLE_ROOM", "LivingRoomButton", (int)HouseMenuController.ButtonIDs.BtnLivingRoom, "LivingRoomPack", "MomDadPack"),
	};

	/// <summary>Room 0 holds four puzzles, the others three (PuzzleSelectionButton).</summary>
	public static int PuzzleCount(int room) => room == 0 ? 4 : 3;
	/// <summary>Puzzle indexes are saved per puzzle, so they are unique across rooms.</summary>
	public static int PuzzleIndex(int room, int puzzle) => room * 4 + puzzle;
	public static string PuzzlePath(int index) => "Prefabs/Puzzles/Puzzle" + index;

	/// <summary>Puts the expansion file and the replacement pack server (ProductAddress's folder) under Application.persistentDataPath.</summary>
	public static void PutFiles()
	{
		string server = Path.Combine(Application.persistentDataPath, "Server");
		Directory.CreateDirectory(server);
		File.WriteAllBytes(OBBDownloader.ExpansionFilePath, new byte[0]);
		File.WriteAllText(Path.Combine(server, "Products.xml"), "<Products/>");
		File.WriteAllBytes(Path.Combine(server, FreePack + AssetDownloader.BUNDLE_EXTENSION), new byte[0]);
	}

	/// <summary>The launch scene: the main camera and the "AppLauncher" object whose AppLauncherMenu starts the game.</summary>
	public static void Launch() => Host.Build(() =>
	{
		Camera camera = Obj("MainCamera", null, 0, 0, -10).AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 384;
		Obj("AppLauncher").AddComponent<AppLauncherMenu>();
	});

	public static void RegisterAll()
	{
		Host.RegisterScene("Splash", Splash);
		Host.RegisterScene("TitleScreen", Title);
		Host.RegisterScene("HouseMenu", House);
		Host.RegisterScene("Settings", Settings);
		Host.RegisterScene("Store", Store);
		Host.RegisterScene("PuzzleScene", Puzzle);
		Host.RegisterScene("PuzzlePopup", PuzzlePopup);
		Host.RegisterScene("AgeVerificationPopup", () => Gate<AgeVerificationPopupView>("AgeVerificationPopup"));
		Host.RegisterScene("PurchaseVerificationPopup", () => Gate<PurchaseVerificationPopupView>("PurchaseVerificationPopup"));
		Host.RegisterScene("NoInternetPopup", NoInternet);
		Host.RegisterScene("RateThisAppPopup", RateThisApp);
		Host.RegisterScene("MessageBox", MessageBox);
		Host.RegisterScene("ConfirmationDialog", ConfirmationDialog);
		Host.RegisterScene("MelvaRioPopup", () => Simple<View>("MelvaRioPopup", -5, ("GoButton", "GO_TO_MELVARIO"), ("CloseButton", "CLOSE")));
		Host.RegisterScene("MelvaRioAbout", () => Simple<MelvaRioAboutView>("MelvaRioAbout", 0, ("JoinButton", "JOIN"), ("InfoButton", "INFO"), ("ExitButton", "EXIT")));
		Host.RegisterScene("MelvaRioInfo", () => Simple<MelvaRioInfoView>("MelvaRioInfo", 0, ("BackButton", "BACK")));
		Host.RegisterScene("MelvaRioInviteFriends", () => Simple<MelvaRioInviteFriendsView>("MelvaRioInviteFriends", -5,
			("FacebookButton", "DO_FACEBOOK_INVITE"), ("EmailButton", "DO_EMAIL_INVITE"), ("CloseButton", "DISMISS")));
		Host.RegisterScene("MelvaRioCongratulations", () =>
		{
			var view = Simple<MelvaRioCongratulationsView>("MelvaRioCongratulations", 0, ("ShareButton", "DO_FACEBOOK_SHARE"), ("InviteButton", "INVITE_FRIENDS"), ("ExitButton", "EXIT"));
			view.m_ShareText = Text("ShareText", view.gameObject, 0, 100);
			view.m_FacebookShareButton = view.transform.Find("ShareButton").gameObject;
		});
		for (int r = 0; r < Rooms.Length; r++)
		{
			int room = r;
			Host.RegisterScene(Rooms[r].scene, () => Room(room));
			for (int i = 0; i < PuzzleCount(r); i++)
			{
				int index = PuzzleIndex(r, i);
				Host.RegisterPrefab(PuzzlePath(index), () => PuzzleData(index));
			}
		}
		Host.RegisterPrefab(RalvezaCst.MORE_APPS_BUTTON_PREFAB_PATH, MoreAppsButton);
		Host.RegisterPrefab("Prefabs/MelvaRioBackground", () => new GameObject("MelvaRioBackground"));
	}

	#region Finding objects on screen

	/// <summary>The active object with this name, or this path of names ending at it ("KitchenPack/BuyButton"); the newest wins (a popup over its view).</summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject[] all = Host.SceneObjects;
		for (int i = all.Length - 1; i >= 0; i--)
		{
			Transform t = all[i].transform;
			int n = names.Length - 1;
			while (n >= 0 && t != null && t.name == names[n])
			{
				t = t.parent;
				n--;
			}
			if (n < 0 && all[i].activeInHierarchy)
			{
				return all[i];
			}
		}
		return null;
	}

	/// <summary>Where the object (its collider's centre, else its position) is on screen, in pixels from the bottom left.</summary>
	public static Vector2 ScreenPoint(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		return Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
	}

	public static Vector2 ScreenPoint(string path) => ScreenPoint(Find(path));

	#endregion

	#region Scenes

	static void Splash()
	{
		GameObject root = Root<View>("Splash").gameObject;
		Obj("LaunchSequences", root).AddComponent<AppLauncher>().m_lstLaunchSequence = new List<AppLaunchSequence>
		{
			Obj("SplashVideo", root).AddComponent<LandanoSplashVideo>(),
			Obj("LastStep", root).AddComponent<AppLaucherLastStep>(),
		};
	}

	static void Title()
	{
		GameObject root = Root<TitleScreen>("TitleScreen").gameObject;
		var audio = root.AddComponent<TitleScreenAudioController>();
		audio.m_MainMusicTheme = Clip("Music/Music_MainTheme");
		audio.m_WelcomeAudio = Clips("VO/TitleScreen/Welcome");
		audio.m_InactivityAudio = Clips("VO/TitleScreen/Inactivity");
		ActionButton("PlayButton", root, 0, -200, "HOUSE_MENU", 240, 120);
	}

	static void House()
	{
		var view = Root<HouseMenuView>("HouseMenu");
		GameObject root = view.gameObject;
		var audio = root.AddComponent<HouseMenuAudioController>();
		audio.m_WelcomeAudio = Clips("VO/House/Welcome");
		audio.m_RoomsMusicTheme = Clip("Music/Music_RoomsTheme");
		view.m_PrivacyButton = Button<UIButton>("PrivacyButton", root, -430, -340, 140, 60);
		view.m_SubjectsList.Add(view.m_PrivacyButton);

		// The zoom has its own camera: CameraZoom switches it off until a room is chosen.
		Camera zoomCamera = Obj("ZoomCamera", root, 0, 0, -10).AddComponent<Camera>();
		zoomCamera.orthographic = true;
		zoomCamera.orthographicSize = 384;
		GameObject buttons = Obj("Buttons", root);
		var zoom = buttons.AddComponent<CameraZoom>();
		zoom.MainCamera = zoomCamera;
		zoom.BG = Sprite("Background", root).gameObject;
		zoom.ZoomMin = 128;
		var controller = buttons.AddComponent<HouseMenuController>();
		controller._subjectsList = new List<BaseTouchable>();
		for (int r = 0; r < Rooms.Length; r++)
		{
			controller._subjectsList.Add(RoomButton(buttons, r));
		}
		controller._subjectsList.Add(ActionButton("SettingsButton", buttons, -220, -300, "INFO_MENU", id: (int)HouseMenuController.ButtonIDs.BtnSettings));
		controller._subjectsList.Add(ActionButton("StoreButton", buttons, 0, -300, "STORE_MENU", id: (int)HouseMenuController.ButtonIDs.BtnStore));
		controller._subjectsList.Add(Button<MelvaRioActionUIButton>("ClubButton", buttons, 220, -300));
	}

	static HouseButton RoomButton(GameObject parent, int room)
	{
		var b = Button<HouseButton>(Rooms[room].button, parent, -300 + room % 3 * 300, 160 - room / 3 * 260, 260, 200, Rooms[room].id);
		b.m_RoomIndex = room;
		b.m_ActionKey = Rooms[room].action;
		b.m_Product = Rooms[room].pack;
		b.m_Stars = Enumerable.Range(0, PuzzleCount(room)).Select(i => Sprite("Star" + i, b.gameObject, -60 + 40 * i, -80)).ToArray();
		b.m_FlexibleStarObjects = new GameObject[0];
		b._LockComponents = new[] { Sprite("Lock", b.gameObject).transform };
		b.m_LockedAudio = Clips("VO/House/Locked");
		b.m_UnlockedAudio = Clips("VO/House/Unlocked");
		b.m_LockedUIAudio = Clip("SFX/House/Locked");
		b.m_UnlockedUIAudio = Clip("SFX/House/Unlocked");
		if (b.m_Product != "")
		{
			GameObject bar = Drawn("LoadingBar", b.gameObject, 0, -40);
			var loading = bar.AddComponent<LoadingBar>();
			loading.MinAnchor = Obj("Min", bar, -100).transform;
			loading.MaxAnchor = Obj("Max", bar, 100).transform;
			loading.Pecentage = Text("Percentage", bar, 0, 0);
			b.LoadingBar = bar.transform;
		}
		return b;
	}

	static void Room(int room)
	{
		var view = Root<PuzzleRoomView>(Rooms[room].scene);
		GameObject root = view.gameObject;
		view.m_NextRoomPackName = Rooms[room].nextPack;
		view.m_NextRoomLockedAudio = Clips("VO/Rooms/NextRoomLocked");
		view.m_NextRoomUnlockedAudio = Clips("VO/Rooms/NextRoomUnlocked");
		view.m_NextRoomButton = Button<UIButton>("NextRoomButton", root, 430, 320, 120, 80);
		view.m_SubjectsList.Add(view.m_NextRoomButton);
		ActionButton("HomeButton", root, -430, 320, "QUIT", 120, 80);

		var sounds = Obj("PuzzleCompletionSounds", root).AddComponent<PuzzleCompletionSounds>();
		sounds.puzzleCompleteFirstTime = Clips("VO/Rooms/PuzzleCompleteFirstTime", 8);
		sounds.puzzleCompleteNotFirstTime = Clips("VO/Rooms/PuzzleCompleteNotFirstTime", 8);
		sounds.AllpuzzlesCompleted = Clips("VO/Rooms/AllPuzzlesCompleted");
		var prompt = Obj("CompletionPrompt", root).AddComponent<CompletionPrompt>();
		prompt.m_3Stars = Sprite("ThreeStars", prompt.gameObject).gameObject;
		prompt.m_4Stars = Sprite("FourStars", prompt.gameObject).gameObject;
		Button<MailUIButton>("MailButton", prompt.gameObject, 0, -200, 200, 80);

		// PuzzleSelectionButton stops the room's prompt on the buttons' parent in room 0, one level up elsewhere.
		GameObject puzzles = Obj("Puzzles", root);
		(room == 0 ? puzzles : root).AddComponent<InactivityPrompt>();
		// A tappable thing of the room: tapped, it shows its name.
		var item = Button<TappablePuzzleItem>("Lamp", puzzles, 0, -250, 200, 100);
		item.m_DisplayTappableSparkles = false;
		item.Name = Text("Name", item.gameObject, 0, 60).gameObject;
		item.Name.GetComponent<TextMesh>().text = "Lamp";
		item.Name.AddComponent<LocalizedText>();
		int count = PuzzleCount(room);
		for (int i = 0; i < count; i++)
		{
			var b = ActionButton<PuzzleSelectionButton>("Puzzle" + (i + 1), puzzles, (i - (count - 1) / 2f) * 260, 0, "PUZZLE", 220, 220);
			b.m_RoomIndex = room;
			b.m_PuzzleIndex = PuzzleIndex(room, i);
			b.m_ParameterKeys = new[] { "PuzzleDataPath" };
			b.m_ParameterValues = new[] { PuzzlePath(b.m_PuzzleIndex) };
			// Child 1 is the star that pulses.
			b.m_CompletionStarSparkle = Obj("Sparkle", b.gameObject).AddComponent<ParticleSystem>();
			b.m_CompletionStar = Sprite("Star", b.gameObject, 0, 80).gameObject;
			b.m_CompletionPrompt = prompt.gameObject;
		}
	}

	static GameObject PuzzleData(int index)
	{
		var data = new GameObject("Puzzle" + index).AddComponent<PuzzleData>();
		data.m_PuzzleIndex = index;
		data.m_PuzzleTexturePath = "Textures/Puzzle/Puzzle" + index;
		data.m_EndVO = Clips("VO/Puzzle/End");
		data.m_EndVideo = new VideoInfo("Puzzle" + index + ".mp4", 2f);
		return data.gameObject;
	}

	static void Puzzle()
	{
		var view = Root<View>("PuzzleScene");
		GameObject root = view.gameObject;
		var scene = root.AddComponent<PuzzleScene>();
		scene.m_SubjectsList.Add(view);
		scene.m_BackButton = ActionButton("BackButton", root, -450, 330, "BACK", 100, 80);
		scene.m_PuzzleArea = Obj("PuzzleArea", root, -150, -20).transform;
		scene._BackgroundMusic = new[] { Clip("Music/Music_Puzzle") };

		// The board's collider takes every piece whose picture is dropped on it; the pieces wait in a tray on the right.
		var controller = scene.m_PuzzleController = Obj("PuzzleController", root).AddComponent<PuzzleController>();
		GameObject c = controller.gameObject;
		BoxCollider target = Obj("Target", c, -150, -20).AddComponent<BoxCollider>();
		target.size = new Vector3(600, 480, 1000);
		controller.m_Target = target;
		controller.m_Video = Drawn("Video", c, -150, -20);
		controller.m_VideoFade = Drawn("VideoFade", c, -150, -20);
		controller.m_Sparkles = Obj("Sparkles", c, -150, -20).AddComponent<ParticleSystem>();
		controller.m_EasyPuzzle = Board("EasyBoard", c, 2, 2);
		controller.m_MediumPuzzle = Board("MediumBoard", c, 3, 2);
		controller.m_HardPuzzle = Board("HardBoard", c, 3, 3);
		controller.m_InactivityAudio_1 = Clips("VO/Puzzle/Inactivity1_");
		controller.m_InactivityAudio_2 = Clips("VO/Puzzle/Inactivity2_");
		controller.m_EncouragementAudio = Clips("VO/Puzzle/Encouragement", 28);
		controller.m_CongratulateAudio = Clips("VO/Puzzle/Congratulate");
		controller.m_CongratulateSFXAudio = Clip("SFX/PuzzleScene/Congratulate");

		// The difficulty buttons sit large in the popup, then shrink (to scale 192) to the hiding point once one is chosen.
		GameObject popup = Obj("DifficultyPopup", root, 0, 0, -2);
		var p = scene.m_Popup = popup.AddComponent<PuzzleDifficultyPopupController>();
		p.m_BG = Sprite("BG", popup).gameObject;
		p.m_Captions = new List<GameObject> { Text("Caption", popup, 0, 250).gameObject };
		p.m_HidingPoint = Obj("HidingPoint", popup, 330, 300);
		p.m_Welcome = Clips("VO/Puzzle/ChooseDifficulty");
		p.m_Buttons = Obj("Difficulty", popup);
		p.m_Buttons.transform.localScale = Vector3.one * 384;
		scene.m_ToggleBtns = p.m_Buttons.AddComponent<ToggleButtonGroup>();
		string[] levels = { "EasyButton", "MediumButton", "HardButton" };
		for (int i = 0; i < levels.Length; i++)
		{
			var toggle = Button<DifficultyToggleUIButton>(levels[i], p.m_Buttons, (i - 1) * 0.45f, 0, 0.4f, 0.4f, i);
			toggle.m_DifficultyAudio = Clips("VO/Puzzle/" + levels[i]);
			scene.m_ToggleBtns.m_ToggleBtnList.Add(toggle);
		}
	}

	/// <summary>A board of cols x rows pieces named Piece1...: each picture (m_PieceRender) has its pivot at the board's centre, offset from the piece by its cell.</summary>
	static GameObject Board(string name, GameObject parent, int cols, int rows)
	{
		GameObject board = Obj(name, parent);
		for (int i = 0; i < cols * rows; i++)
		{
			GameObject go = Obj("Piece" + (i + 1), board, 300 + i % 2 * 120, 180 - i / 2 * 110);
			go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			var piece = go.AddComponent<PuzzlePiece>();
			piece.m_SFX_OnGrab = Clip("SFX/PuzzleScene/PieceGrab");
			piece.m_SFX_NotOnTarget = Clip("SFX/PuzzleScene/PieceNotOnTarget");
			piece.m_PieceRender = Drawn("Render", go, 240 - (i % cols + 0.5f) * 480 / cols, (i / cols + 0.5f) * 360 / rows - 180);
			piece.m_PieceRender.AddComponent<MeshFilter>();
		}
		return board;
	}

	static void PuzzlePopup()
	{
		var view = Root<PuzzlePopupView>("PuzzlePopup", -5);
		GameObject root = view.gameObject;
		view.m_NextLevelBtn = ActionButton("NextLevelButton", root, 0, 60, "NEXT_LEVEL", 240, 100).gameObject;
		view.m_PlayAgainBtn = ActionButton("PlayAgainButton", root, 0, 60, "PLAY_AGAIN", 240, 100).gameObject;
		ActionButton("QuitButton", root, 0, -80, "QUIT", 240, 100);
	}

	static void Store()
	{
		var view = Root<StoreView>("Store");
		GameObject root = view.gameObject;
		var store = root.AddComponent<StoreController>();
		ActionButton("BackButton", root, -450, 330, "BACK", 100, 80);
		// An ad banner: with the age gate on, StoreView follows its link once the gate is passed.
		var banner = Button<AdButton>("AdBanner", root, 0, -340, 400, 50);
		banner.m_Banner = banner.gameObject.AddComponent<RalvezaAdBannerDataItem>();
		banner.m_Banner.m_Url = "market://search?q=pub:TelraTia";
		store.m_ScrollItemController = Obj("ScrollController", root).AddComponent<ScrollItemController>();
		store.m_1ColumnScrollData = Obj("OneColumn", root).AddComponent<StoreScrollData>();
		var packs = Obj("TwoColumns", root).AddComponent<RalvezaStoreScrollData>();
		store.m_2ColumnScrollData = packs;
		// Rows of two packs; the store drops the free pack and lays the pairs out itself.
		string[][] rows = { new[] { "AllPacks" }, new[] { "RosiePack", "MomDadPack" }, new[] { "BathroomPack", "KitchenPack" }, new[] { "LivingRoomPack" } };
		for (int r = 0; r < rows.Length; r++)
		{
			var row = Obj("Row" + r, packs.gameObject, 288, 220 - r * 140).AddComponent<StoreScrollDataItem>();
			row.m_ToBeDisplayed = row.gameObject;
			foreach (string product in rows[r])
			{
				var pack = Obj(product, row.gameObject, -288).AddComponent<RalvezaPackController>();
				pack.m_ProductName = product;
				pack.m_BuyButton = Button<UIButton>("BuyButton", pack.gameObject, 0, 0, 240, 100);
				if (product == RalvezaCst.ALLPACKS_PACK_NAME)
				{
					pack.m_LotsMoreText = Text("LotsMore", pack.gameObject, 0, -60).gameObject.AddComponent<LocalizedText>();
				}
				packs.m_PackList.Add(pack);
				row.m_SubItems.Add(pack.gameObject);
			}
		}
	}

	static void Settings()
	{
		GameObject root = Root<View>("Settings").gameObject;
		var menu = root.AddComponent<SettingsMenu>();
		var restore = Button<UIButton>("RestoreButton", root, 0, 100, 300, 100, (int)SettingsMenu.ButtonsIds.RESTORE_PURCHASE);
		menu.m_SubjectsList.Add(restore);
		Text("Label", restore.gameObject, 0, 0).gameObject.AddComponent<LocalizedText>().m_Key = "STORE_RESTORE_BTN";
		menu.m_SubjectsList.Add(Button<UIButton>("RateButton", root, 0, -40, 300, 100, (int)SettingsMenu.ButtonsIds.RATE_THIS_APP));
		ActionButton("BackButton", root, -450, 330, "BACK", 100, 80);
		menu.m_VersionLabel = Text("VersionLabel", root, 400, -340);

		// The language drop-down: the chosen language on top, the others stacked below it (blank art: the padding spaces them) while open.
		var languages = Obj("Languages", root).AddComponent<DropDownLanguageMenu>();
		languages.FinalPosition = new Vector3(300, 200, 0);
		languages.m_MenuBG = Sprite("MenuBG", languages.gameObject).gameObject;
		languages.m_DownArrow = Sprite("DownArrow", languages.gameObject, 150, -90).gameObject;
		languages.UpArrow = Button<UIButton>("UpArrow", languages.gameObject, 150, -90, 60, 60, 999).gameObject;
		languages.m_ItemVerticalPadding = 90;
		foreach (string language in new[] { "English", "Spanish", "French", "Portuguese" })
		{
			languages.m_SubjectsList.Add(Button<SelectLanguageButton>(language, languages.gameObject, 0, 0, 200, 80));
		}
		menu.m_SubjectsList.Add(languages);
	}

	/// <summary>A parents' gate: the code to type (CodeText), what was typed (InputText) and the keys Key0..Key9.</summary>
	static void Gate<T>(string scene) where T : View
	{
		// Nearer than the other popups: the age gate opens over the rate view.
		T view = Root<T>(scene, -8);
		GameObject root = view.gameObject;
		TextMesh code = Text("CodeText", root, 0, 250), input = Text("InputText", root, 0, 180);
		var keys = new UIButton[10];
		for (int d = 0; d < 10; d++)
		{
			int slot = d == 0 ? 10 : d - 1;
			keys[d] = Button<UIButton>("Key" + d, root, (slot % 3 - 1) * 110, 80 - slot / 3 * 90, 90, 70, d);
		}
		UIButton close = ActionButton("CloseButton", root, 400, 300, "CLOSE", 100, 80);
		if (view is PurchaseVerificationPopupView purchase)
		{
			(purchase.m_CodeText, purchase.m_InputText, purchase.m_NumPadBtns) = (code, input, keys);
		}
		else if (view is AgeVerificationPopupView age)
		{
			(age.m_CodeText, age.m_InputText, age.m_NumPadBtns, age.m_CloseButton) = (code, input, keys, close);
			age.m_SubjectsList.Add(close);
		}
	}

	/// <summary>The other parents' gate a build may ship in the purchase popup's scene: a knob (Knob) slid from x -200 to 200.</summary>
	public static void UseSliderGate() => Host.RegisterScene("PurchaseVerificationPopup", () =>
	{
		var view = Root<PurchaseVerificationSliderView>("PurchaseVerificationPopup", -8);
		GameObject knob = Sprite("Knob", view.gameObject, -200, 0).gameObject;
		knob.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		view.m_Slider = knob.AddComponent<Slider>();
		(view.m_Slider.m_StartX, view.m_Slider.m_EndX) = (-200, 200);
		view.m_CloseButton = ActionButton("CloseButton", view.gameObject, 400, 300, "CLOSE", 100, 80);
		view.m_SubjectsList.AddRange(new Subject[] { view.m_Slider, view.m_CloseButton });
	});

	static void NoInternet()
	{
		var view = Root<NoInternetPopUpView>("NoInternetPopup", -5);
		GameObject root = view.gameObject;
		view.NoInternet = Text("NoInternet", root, 0, 100).transform;
		view.UnstableConnection = Text("UnstableConnection", root, 0, 100).transform;
		view.StoreRestricted = Text("StoreRestricted", root, 0, 100).transform;
		view.FirstLaunch = Text("FirstLaunch", root, 0, 100).transform;
		view.RestoreTakingLonger = Text("RestoreTakingLonger", root, 0, 100).transform;
		Button<NoInternetPopUpBackBtn>("BackButton", root, 0, -150, 200, 80);
	}

	static void MessageBox()
	{
		var view = Simple<MessageBoxView>("MessageBox", -5, ("CloseButton", "CLOSE"));
		(view.m_Title, view.m_Message) = (Text("Title", view.gameObject, 0, 200), Text("Message", view.gameObject, 0, 100));
		(view.m_SmallBackground, view.m_LargeBackground) = (Drawn("SmallBackground", view.gameObject), Drawn("LargeBackground", view.gameObject));
	}

	static void ConfirmationDialog()
	{
		var view = Simple<ConfirmationDialogView>("ConfirmationDialog", -5, ("YesButton", "CLOSE"), ("NoButton", "CLOSE"));
		(view.m_Title, view.m_Message) = (Text("Title", view.gameObject, 0, 200), Text("Message", view.gameObject, 0, 100));
		(view.m_YesButton, view.m_NoButton) = (Text("Label", view.transform.Find("YesButton").gameObject, 0, 0), Text("Label", view.transform.Find("NoButton").gameObject, 0, 0));
	}

	static void RateThisApp()
	{
		var view = Root<RalvezaRateThisAppView>("RateThisAppPopup", -5);
		string[] names = { "RateButton", "LaterButton", "NeverButton" };
		for (int i = 0; i < names.Length; i++)
		{
			view.m_SubjectsList.Add(Button<UIButton>(names[i], view.gameObject, 0, 100 - i * 120, 300, 100, i));
		}
	}

	static GameObject MoreAppsButton()
	{
		var button = Button<AdButton>("MoreAppsButton", null, 430, -330, 140, 80);
		var banner = button.gameObject.AddComponent<RalvezaAdBannerDataItem>();
		banner.m_Url = "market://search?q=pub:TelraTia";
		button.m_Banner = banner;
		return button.gameObject;
	}

	/// <summary>A view with a row of flow-action buttons.</summary>
	static T Simple<T>(string scene, float z, params (string name, string action)[] buttons) where T : View
	{
		T view = Root<T>(scene, z);
		for (int i = 0; i < buttons.Length; i++)
		{
			ActionButton(buttons[i].name, view.gameObject, (i - (buttons.Length - 1) / 2f) * 260, -250, buttons[i].action, 220, 100);
		}
		return view;
	}

	#endregion

	#region Parts

	/// <summary>The scene's root object, named like the scene, carrying its view; popups sit nearer the camera (z -5) so their buttons take the touch first.</summary>
	static T Root<T>(string scene, float z = 0) where T : Component => Obj(scene, null, 0, 0, z).AddComponent<T>();

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An object with a (blank) MeshRenderer.</summary>
	static GameObject Drawn(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static tk2dSprite Sprite(string name, GameObject parent, float x = 0, float y = 0) => Drawn(name, parent, x, y).AddComponent<tk2dSprite>();

	static TextMesh Text(string name, GameObject parent, float x, float y) => Drawn(name, parent, x, y).AddComponent<TextMesh>();

	/// <summary>A button: a blank sprite with a collider of w x h (local units) that takes the taps.</summary>
	static T Button<T>(string name, GameObject parent, float x, float y, float w = 160, float h = 80, int id = 0) where T : UIButton
	{
		GameObject go = Sprite(name, parent, x, y).gameObject;
		go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
		T button = go.AddComponent<T>();
		button.m_UIButtonID = id;
		return button;
	}

	static T ActionButton<T>(string name, GameObject parent, float x, float y, string action, float w = 160, float h = 80, int id = 0) where T : ActionUIButton
	{
		T button = Button<T>(name, parent, x, y, w, h, id);
		button.m_ActionKey = action;
		return button;
	}

	static ActionUIButton ActionButton(string name, GameObject parent, float x, float y, string action, float w = 160, float h = 80, int id = 0) =>
		ActionButton<ActionUIButton>(name, parent, x, y, action, w, h, id);

	/// <summary>A blank clip (the stand-in's placeholder) under Resources/Audio.</summary>
	static AudioClip Clip(string name) => Resources.Load<AudioClip>("Audio/" + name);

	/// <summary>Localised clips: English, Spanish, French, Portuguese (or n of them).</summary>
	static AudioClip[] Clips(string name, int n = 4) => Enumerable.Range(0, n).Select(i => Clip(name + i)).ToArray();

	#endregion
}
