// The legacy 2D game's scenes: "Legacy" (NGUI panels, vehicle build, trophy puzzle) and "GameScene" (the level it loads additively).
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	static partial void RegisterLegacyGame()
	{
		Engine.RegisterScene("Legacy", BuildLegacy);
		Engine.RegisterScene("GameScene", BuildGameScene);
		GameObject menuBackground = Engine.Prefab("MenuBackground");
		Add<UITexture>(menuBackground);
		Engine.RegisterResource("MenuBackground", menuBackground);
		foreach (string id in new[] { "Cup", "Star" }) Engine.RegisterResource("LegacyTrophies/" + id, LegacyTrophy(id));
		Engine.RegisterResource("Trophies/IngameTrophy", Tk2d(Engine.Prefab("IngameTrophy"), "trophy_Cup", "trophy_Star").gameObject);
		Engine.RegisterResource("LevelBackgroundTextures/Sky", new Texture2D { name = "Sky" });
	}

	static void BuildLegacy()
	{
		GameObject arrow = LegacyMenuCommon();
		GameObject buildCamera = Obj("BuildCamera");
		Add<Camera>(buildCamera, "orthographic", true, "orthographicSize", 10f, "cullingMask", 1 | 1 << LayerMask.NameToLayer("Vehicle Element") | 1 << LayerMask.NameToLayer("Trophy Element"));
		Add<VehicleBuildCameraController>(buildCamera);
		Add<LegacyTrophyBuilderController>(Obj("TrophyBuilder", buildCamera, 0, 0, 10));
		GameObject present = Obj("Present", buildCamera, 0, 0, 9);
		Add<tk2dSprite>(Obj("Box", present));
		Add<OpenPresentScript>(present);
		Add<VehiclePartLibrary>(Obj("VehiclePartLibrary"),
			"bottomPrefabs", new[] { Part("CarBottom", VehicleElementType.Bottom, true, 0, 6, arrow), Part("TruckBottom", VehicleElementType.Bottom, false, 0, 6, arrow) },
			"wheelPrefabs", new[] { Part("Wheels", VehicleElementType.Wheels, true, 6, 0, arrow), Part("Legs", VehicleElementType.Wheels, true, 6, 0, arrow, "isJumpEnabled", true) },
			"frontPrefabs", new[] { Part("Chopper", VehicleElementType.Front, true, 6, 6, arrow, "isFlyEnabled", true, "isToggleActionEnabled", true) },
			"backPrefabs", new[] { Part("Flag", VehicleElementType.Back, true, -6, 6, arrow, "endBuildingSpriteName", "building_flag") });
		Add<GameStatsController>(Obj("GameStats"), "maxCoinsToCollect", 5);

		GameObject item = Engine.Prefab("Item");
		Add<BoxCollider>(item);
		Add<UIItemPickerElementController>(item, "foreground", Sprite("Icon", item), "background", Sprite("Sgui_item", item), "newSticker", Sprite("Sgui_new", item), "blueSpriteName", "Sgui_item_blue");

		GameObject root = Obj("UI Root");
		Add<UIRoot>(root);
		UICamera(root);
		GameObject panels = Obj("Panels", root);
		Add<UIPanelSlider>(panels);
		GameObject mainGo = Obj("MainMenu", panels), buildGo = Obj("BuildMenu", panels, 1200), gameGo = Obj("GamePanel", panels, 2400), trophyGo = Obj("TrophyMenu", panels, 3600);
		UIMainMenuPanelController main = Add<UIMainMenuPanelController>(mainGo);
		UIBuildMenuPanelController build = Add<UIBuildMenuPanelController>(buildGo);
		UIGamePanelController game = Add<UIGamePanelController>(gameGo, "transition", UILegacyPanelController.Transition.Fade);
		UITrophyMenuPanelController trophy = Add<UITrophyMenuPanelController>(trophyGo);
		Set(main, "btnPlay", PanelButton("Play", mainGo, build, 0), "btnTrophy", PanelButton("Trophies", mainGo, trophy, 200), "logo", Slide(Obj("Logo", mainGo, 0, 200), 600));

		GameObject removeBrick = Slide(Button("RemoveBrick", buildGo, 400, 250, 100), 300);
		Add<UIButtonMessage>(removeBrick, "target", buildGo, "functionName", "OnClickBtnRemoveBrick");
		Set(build, "vehiclePrefab", LegacyVehicle("LegacyVehicle"), "itemPrefab", item.GetComponent<UIItemPickerElementController>(), "itemPickerController", Picker(buildGo),
			"btnRemoveBrick", Add<UIImageButton>(removeBrick), "btnHome", PanelButton("Home", buildGo, main, -400));

		GameObject coins = Slide(Obj("Coins", gameGo, 0, 280), 200), row = Obj("CoinRow", coins), lockSlot = Slide(Obj("LockSlot", gameGo, 400, 280), 200), lockGo = Obj("Lock", lockSlot);
		GameObject coin = Engine.Prefab("Coin");
		Add<UILegacyCoinController>(coin, "empty", Sprite("Sgui_coin_empty", coin), "full", Sprite("Sgui_coin_full", coin));
		Add<UILegacyCoinRowController>(row, "coinPrefab", coin.GetComponent<UILegacyCoinController>(), "xOffset", 40f, "startCoinMarker", Obj("StartCoin", row, -300).transform,
			"lockController", Add<UILockController>(lockGo, "spriteLocked", Sprite("Sgui_lock", lockGo), "spriteUnlocked", Sprite("Sgui_lock_open", lockGo),
				"spriteInactive", Sprite("Sgui_lock_inactive", lockGo), "spriteVehicleElement", Sprite("Sgui_lock_element", lockGo)));
		GameObject fade = Obj("Fade", gameGo);
		Add<UITexture>(fade);
		Add<UIGameFadeController>(fade, "fadeOn", 0.6f);
		Set(game, "btnDrive", DriveButton("Drive", game, -400), "btnJump", DriveButton("Jump", game, -250), "btnFly", DriveButton("Fly", game, 250),
			"btnAction", DriveButton("Action", game, 400), "coinObj", coins, "lockObj", lockSlot);

		Set(trophy, "itemPrefab", item.GetComponent<UIItemPickerElementController>(), "itemPickerController", Picker(trophyGo), "btnHome", PanelButton("Home", trophyGo, main, -400));
		Add<UILegacyManager>(root, "firstPanel", main);

		GameObject backgroundRoot = Obj("MenuBackground Root");
		Add<UIRoot>(backgroundRoot);
		GameObject loader = Obj("Loader", backgroundRoot);
		Add<UITexture>(Obj("MenuBackground", loader));
		Add<UIMenuBackgroundLoader>(loader, "path", "MenuBackground");
		Add<UIMenuBackgroundRoot>(backgroundRoot);
	}

	// What both legacy menus hold: analytics, the audio manager and its clips, the legacy trophies' data; returns the
	// help arrow prefab that their parts point with.
	static GameObject LegacyMenuCommon()
	{
		Add<FlurryController>(Obj("Flurry"));
		GameObject audio = Obj("AudioManager");
		AudioManager audioManager = Add<AudioManager>(audio);
		foreach (string clip in new[] { "button", "drive", "legs", "jump", "horn", "heli", "sirene", "pling", "unlock", "fanfare", "present", "connect", "yaaay", "music" })
			Set(audioManager, clip, Audio(Obj(clip, audio), clip, 1f, new[] { "drive", "legs", "heli", "sirene", "music" }.Contains(clip)));
		Add<TrophyDataManager>(Obj("TrophyDataManager"), "trophyPrefabPath", "LegacyTrophies/", "trophyData", new[] { LegacyTrophyData("Cup", 30), LegacyTrophyData("Star", 60) });
		GameObject arrow = Engine.Prefab("HelpArrow");
		Add<MeshFilter>(arrow);
		Add<HelpBuildArrowController>(arrow);
		return arrow;
	}

	static void BuildGameScene()
	{
		GameObject camera = Obj("GameCamera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		Add<Camera>(camera, "orthographic", true, "orthographicSize", 12f);
		GameObject level = Obj("Level");
		GameObject goal = Engine.Prefab("Goal");
		Add<BoxCollider>(goal, "center", new Vector3(0, 5, 0), "size", new Vector3(2, 10, 1));
		GameObject building = Obj("Building", goal, 4);
		building.AddComponent<MeshFilter>().sharedMesh = Utilities.CreatePlaneMesh(0, 0, 8, 10);
		Tk2d(building, "building_flag");
		Add<GoalController>(goal, "goalBuilding", building, "present", Obj("Present", goal, 0, 4), "emitters", new[] { Add<ParticleEmitter>(Obj("Sparkles", goal), "emit", false) });
		GameObject coin = Engine.Prefab("Coin");
		Add<BoxCollider>(coin);
		Add<LegoCoinController>(coin, "animSprite", Add<tk2dAnimatedSprite>(coin));
		LevelBuilderController builder = Add<LevelBuilderController>(Obj("LevelBuilder", level), "startEndTrack", Track("StartEnd"), "trackPrefabs", new[] { Track("Hills"), Track("Bridge") },
			"goalPrefab", goal, "legoCoinPrefab", coin, "ingameTrophyPrefabName", "IngameTrophy", "ingameTrophyLayer", Obj("IngameTrophies", level), "distBetweenCoins", 10f, "startCoinX", 10f);
		GameObject background = Obj("LevelBackground");
		LevelBackgroundSpriteManager backgroundManager = Add<LevelBackgroundSpriteManager>(background, "layers", new[] { Add<LevelBackgroundSpriteController>(Obj("Sky", background),
			"spriteTextureNames", new[] { "Sky" }, "planeWidth", 60f, "planeHeight", 30f, "yOffset", -10f, "shaderName", "Unlit/Texture", "yMovementFactor", 0.5f) });
		GameObject actions = Obj("ActionButtons", camera, 0, -9, 10);
		GameObject[] buttons = new GameObject[3];
		for (int i = 0; i < 3; i += 2)
		{
			buttons[i] = Button("ActionButton" + i, actions, i * 6 - 6, 0, 2);
			buttons[i].layer = LayerMask.NameToLayer("GUI");
			Tk2d(buttons[i], "Sgui_button_fly_passive", "Sgui_button_fly_active", "Sgui_button_sound_passive", "Sgui_button_sound_active",
				"Sgui_button_drive_passive", "Sgui_button_drive_active", "Sgui_button_jump_passive", "Sgui_button_jump_active");
		}
		ActionButtonManager actionButtons = Add<ActionButtonManager>(actions, "guiCamera", camera.GetComponent<Camera>(), "actionButtonGameObjects", buttons, "actionButtonButtons", buttons);
		LevelSceneController levelScene = Add<LevelSceneController>(level, "levelBuilderController", builder, "cameraController", Add<LegacyCameraController>(camera), "backgroundSpriteManager", backgroundManager,
			"actionButtonManager", actionButtons);
		Add<LegacyGameSceneController>(Obj("LegacyGameScene"), "levelSceneController", levelScene);
	}

	// The vehicle the build menus put the elements on, and the level drives.
	static LegacyVehicleController LegacyVehicle(string name)
	{
		GameObject vehicle = Engine.Prefab(name);
		Add<Rigidbody>(vehicle);
		Add<BoxCollider>(vehicle);
		Add<VehicleDriverController>(vehicle, "centerOfMass", Obj("CenterOfMass", vehicle, 0, -0.5f).transform);
		return Add<LegacyVehicleController>(vehicle);
	}

	// A vehicle element: the player drags it from its attach offset onto the vehicle's origin.
	static GameObject Part(string id, VehicleElementType type, bool unlocked, float fromX, float fromY, GameObject arrow, params object[] fields)
	{
		GameObject part = Engine.Prefab(id);
		part.layer = LayerMask.NameToLayer("Vehicle Element");
		Add<BoxCollider>(part);
		Set(Add<VehicleElementController>(part, "vehicleElementID", id, "vehicleElementType", type, "iconName", "Sgui_" + id, "isUnlockedFromStart", unlocked,
			"subGameObjects", new GameObject[0], "animatedSprites", new[] { Add<tk2dAnimatedSprite>(Obj("Animation", part)) }, "spriteToHideWhenAnim", new tk2dSprite[0],
			"attachFromPositon", new Vector3(fromX, fromY, 0), "helpArrowPrefab", arrow), fields);
		return part;
	}

	// A trophy of two pieces; the builder scatters them and the player drags each onto its dark copy.
	static GameObject LegacyTrophy(string id)
	{
		GameObject trophy = Engine.Prefab(id);
		foreach (string piece in new[] { "Base", "Top" })
		{
			GameObject go = Button(id + piece, trophy, 0, piece == "Base" ? -3 : 2, 2);
			go.layer = LayerMask.NameToLayer("Trophy Element");
			Add<tk2dSprite>(go);
		}
		Add<TrophyElementManager>(trophy);
		return trophy;
	}

	static TrophyData LegacyTrophyData(string id, float x)
	{
		TrophyData data = new TrophyData();
		Set(data, "trophyID", id, "iconName", "Sgui_trophy_" + id, "ingameSpriteName", "trophy_" + id, "trophyLandscapePosition", new Vector3(x, 0, 0));
		return data;
	}

	static tk2dSprite Tk2d(GameObject go, params string[] spriteNames)
	{
		return Add<tk2dSprite>(go, "collection", new tk2dSpriteCollectionData { spriteNames = spriteNames.ToList() });
	}

	// A ground piece 40 wide whose top is at y 0.
	static GameObject Track(string name)
	{
		GameObject track = Engine.Prefab(name);
		track.layer = LayerMask.NameToLayer("Ground");
		track.AddComponent<MeshFilter>().sharedMesh = Utilities.CreatePlaneMesh(0, -4, 40, 4);
		Add<MeshRenderer>(track);
		Add<BoxCollider>(track, "center", new Vector3(20, -2, 0), "size", new Vector3(40, 4, 1));
		return track;
	}

	// A widget that slides in from the offset below (or above) its place.
	static GameObject Slide(GameObject go, float offsetY)
	{
		Add<UITweenMoveController>(go, "offset", new Vector3(0, offsetY, 0));
		return go;
	}

	static UIImageButton PanelButton(string name, GameObject panel, UILegacyPanelController changeTo, float x)
	{
		GameObject button = Slide(Button(name, panel, x, -100, 100), -600);
		Add<UILegacyChangePanelButton>(button, "changePanelTo", changeTo);
		return Add<UIImageButton>(button);
	}

	// A driving button: pressing and releasing it send the game panel PressButton and ReleaseButton.
	static UIButton DriveButton(string name, UIGamePanelController panel, float x)
	{
		GameObject button = Slide(Button(name, panel.gameObject, x, -250, 120), -300);
		Add<UIButtonMessage>(button, "target", panel.gameObject, "functionName", "PressButton", "trigger", UIButtonMessage.Trigger.OnPress);
		Add<UIButtonMessage>(button, "target", panel.gameObject, "functionName", "ReleaseButton", "trigger", UIButtonMessage.Trigger.OnRelease);
		return Add<UIButton>(button);
	}

	static UIItemPickerController Picker(GameObject panel)
	{
		GameObject picker = Slide(Obj("ItemPicker", panel, 0, -200), -400), scroll = Obj("Scroll", picker);
		Add<UIPanel>(scroll, "baseClipRegion", new Vector4(0, 0, 1000, 200));
		Add<UIScrollView>(scroll);
		return Add<UIItemPickerController>(picker, "clickSound", new AudioClip { name = "click", length = 0.2f });
	}
}
