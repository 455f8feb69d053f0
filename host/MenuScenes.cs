// The old 3D menu's scenes: "LoadScene" (the level world of GameScene and the loader) and "MenuScene" (main, build, trophy and settings menus).
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	static partial void RegisterOldMenu()
	{
		Engine.RegisterScene("LoadScene", () => { BuildGameScene(); Add<GameStatsController>(Obj("GameStats"), "maxCoinsToCollect", 5); Add<LoadSceneController>(Obj("Loader")); });
		Engine.RegisterScene("MenuScene", BuildMenuScene);
	}

	static void BuildMenuScene()
	{
		int gui = LayerMask.NameToLayer("GUI");
		GameObject arrow = LegacyMenuCommon();
		GameObject buildCamera = Obj("BuildCamera", null, 0, 0, -10);
		Add<Camera>(buildCamera, "orthographic", true, "orthographicSize", 12f, "cullingMask", 1 << LayerMask.NameToLayer("Vehicle Element") | 1 << LayerMask.NameToLayer("Trophy Element"));
		Add<VehicleBuildCameraController>(buildCamera);
		VehiclePartLibrary library = Add<VehiclePartLibrary>(Obj("VehiclePartLibrary"),
			"bottomPrefabs", new[] { "Car", "Truck", "Bus", "Tractor", "Boat", "Train", "Rocket" }.Select((id, i) => Part(id + "Bottom", VehicleElementType.Bottom, i == 0, 0, 6, arrow)).ToArray(),
			"wheelPrefabs", new[] { Part("Wheels", VehicleElementType.Wheels, true, 6, 0, arrow) },
			"frontPrefabs", new[] { Part("Chopper", VehicleElementType.Front, true, 6, 6, arrow) },
			"backPrefabs", new[] { Part("Flag", VehicleElementType.Back, true, -6, 6, arrow, "endBuildingSpriteName", "building_flag") });
		GameObject vehicle = LegacyVehicle("Vehicle").gameObject;

		GameObject root = Obj("MenuScene");
		GameObject mainGo = Obj("MainMenu", root), buildGo = Obj("BuildMenu", root, 50), trophyGo = Obj("TrophyMenu", root, 100), settingsGo = Obj("SettingsMenu", root, 0, 0, -1);
		MainMenuController main = Add<MainMenuController>(mainGo, "playBtn", Layer(Button("Play", mainGo, 0, 0, 6), gui),
			"trophyBtn", Layer(Button("Trophy", mainGo, -12, -6, 4), gui), "settingsBtn", Layer(Button("Settings", mainGo, 15, 9, 3), gui));

		GameObject partButtons = Obj("PartButtons", buildGo, 0, -8), partButton = Engine.Prefab("PartButton");
		Add<VehiclePartButtonController>(partButton, "iconSprite", Tk2d(Obj("Icon", partButton), new[] { "Sgui_lock" }.Concat(library.bottomPrefabs.Concat(library.wheelPrefabs).Concat(library.frontPrefabs).Concat(library.backPrefabs)
			.Select(p => p.GetComponent<VehicleElementController>().iconName)).ToArray()), "buttonSprite", Tk2d(Layer(Button("Frame", partButton, 0, 0, 5), gui), "button", "button_active"), "activeSpriteName", "button_active");
		BuildMenuController build = Add<BuildMenuController>(buildGo, "vehiclePartLibrary", library, "vehiclePrefab", vehicle, "vehiclePartButtonManager", Add<VehiclePartButtonManager>(partButtons,
			"vehiclePartButtonPrefab", partButton, "vehicleElementButtonContainer", Obj("Row", partButtons), "buttonLeftMargin", 3f, "buttonMargin", 3f,
			"buttonHome", GuiButton("Home", buildGo, -15, 9, gui), "buttonRemoveBrick", GuiButton("RemoveBrick", buildGo, 15, 9, gui),
			"lockedVehicleElementIconName", "Sgui_lock", "activeHomeIconName", "Home_active", "activeRemoveBrickIconName", "RemoveBrick_active"));

		GameObject trophyButtons = Obj("TrophyButtons", trophyGo, 0, -8), trophyButton = Engine.Prefab("TrophyButton"), confetti = Obj("Confetti", trophyGo, 0, 12);
		Add<TrophyButtonController>(trophyButton, "iconSprite", Tk2d(Obj("Icon", trophyButton), "Sgui_lock", "Sgui_trophy_Cup", "Sgui_trophy_Star"),
			"buttonSprite", Tk2d(Layer(Button("Frame", trophyButton, 0, 0, 5), gui), "button", "button_active"), "activeSpriteName", "button_active");
		Add<MeshRenderer>(confetti).enabled = false;
		TrophyMenuController trophy = Add<TrophyMenuController>(trophyGo, "trophyBuilderController", Add<LegacyTrophyBuilderController>(Obj("TrophyBuilder", trophyGo)),
			"legoConfetties", new[] { Add<ParticleEmitter>(confetti, "emit", false) }, "trophyButtonManager", Add<TrophyButtonManager>(trophyButtons, "trophyButtonPrefab", trophyButton,
			"trophyButtonContainer", Obj("Row", trophyButtons), "buttonLeftMargin", 3f, "buttonMargin", 3f, "buttonHome", GuiButton("Home", trophyGo, -15, 9, gui),
			"lockedTrophySpriteIconName", "Sgui_lock", "activeHomeIconName", "Home_active"));

		SettingMenuController settings = Add<SettingMenuController>(settingsGo);
		Add<tk2dButton>(Button("Home", settingsGo, -6, 0, 4), "targetObject", settingsGo, "messageName", "TapHomeButton");
		Set(settings, "resetButton", Add<tk2dButton>(Button("Reset", settingsGo, 6, 0, 4), "targetObject", settingsGo, "messageName", "TapResetButton"));
		Add<MenuSceneController>(root, "mainMenuController", main, "buildSceneController", build, "trophyMenuController", trophy, "settingMenuController", settingsGo);
	}

	static GameObject Layer(GameObject go, int layer)
	{
		go.layer = layer;
		return go;
	}

	// A GUI-layer button with a passive and an active sprite.
	static GameObject GuiButton(string name, GameObject parent, float x, float y, int gui)
	{
		GameObject button = Layer(Button(name, parent, x, y, 3), gui);
		Tk2d(button, name, name + "_active");
		return button;
	}
}
