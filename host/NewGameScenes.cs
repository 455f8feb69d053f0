// The new game's scenes: "Load" (first scene), "Game", and "Data" and "UI" which Game loads additively.
using UnityEngine;
using static Build;

public static partial class Scenes
{
	// The parts of the Game and UI scenes for the vehicle builder, the trophy room and the race, each in its own file.
	static partial void AddVehicleBuilderGame(GameObject game);
	static partial void AddVehicleBuilderUI(GameObject root);
	static partial void AddTrophyRoomGame(GameObject game);
	static partial void AddTrophyRoomUI(GameObject root);
	static partial void AddRaceGame(GameObject game);
	static partial void AddRaceUI(GameObject root);

	static partial void RegisterNewGame()
	{
		Engine.RegisterScene("Load", BuildLoad);
		Engine.RegisterScene("Game", BuildGame);
		Engine.RegisterScene("Data", BuildData);
		Engine.RegisterScene("UI", BuildUI);
	}

	static Camera UICamera(GameObject root)
	{
		Camera camera = Add<Camera>(Obj("Camera", root), "orthographic", true, "orthographicSize", 1f);
		camera.cullingMask = 1 << LayerMask.NameToLayer("GUI");
		return camera;
	}

	static UISprite Sprite(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		return Add<UISprite>(Obj(name, parent, x, y), "spriteName", name);
	}

	static void BuildLoad()
	{
		GameObject root = Obj("UI Root");
		Add<UIRoot>(root);
		UICamera(root);
		GameObject panel = Obj("LoadPanel", root);
		UISprite[] coins = new UISprite[6];
		for (int i = 0; i < coins.Length; i++) coins[i] = Sprite("coin" + i, panel, -250 + i * 100, -200);
		Add<UILoadPanelController>(panel, "coinSprites", coins, "legoLogo", Sprite("logo", panel, 0, 100), "juniorsLogo", Sprite("subtitle", panel, 0, -50));
	}

	static void BuildGame()
	{
		GameObject camera = Obj("Main Camera", null, 0, 5, -20);
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		GameObject game = Obj("GameScene");
		Add<SceneManager>(game);
		Add<GameSceneController>(game);
		Add<LevelStatsController>(game);
		Add<MaterialSubstituter>(game, "substituteToShader", Shader.Find("Diffuse"));
		AddVehicleBuilderGame(game);
		AddTrophyRoomGame(game);
		AddRaceGame(game);
		GameObject music = Obj("Music", game);
		Add<MusicController>(music, "audioMenu", Audio(Obj("Menu", music), "MenuMusic", 60f, true), "audioGame", Audio(Obj("InGame", music), "InGameMusic", 60f, true));
	}

	static void BuildUI()
	{
		GameObject root = Obj("UI Root");
		Add<UIRoot>(root);
		UICamera(root);
		Add<UIColorOverlayController>(root, "overlay", Add<UISprite>(Obj("Overlay", root), "color", Color.black));

		GameObject coinPrefab = Engine.Prefab("Coin");
		Add<UICoinController>(coinPrefab, "sprite", Add<UISprite>(coinPrefab, "spriteName", "point_empty"));
		GameObject coinPanel = Obj("CoinPanel", root, 0, 280);
		Add<UICoinPanelController>(coinPanel, "coinPrefab", coinPrefab.GetComponent<UICoinController>(), "numRows", 1, "coinDist", 50f,
			"uiRoot", root.GetComponent<UIRoot>(), "giftTransform", Obj("Gift", coinPanel).transform, "shineTransform", Obj("Shine", coinPanel).transform,
			"giftSprite", Sprite("gift", coinPanel), "particles", Add<ParticleSystem>(Obj("Particles", coinPanel)),
			"backgroundTexture", Add<UITexture>(Obj("Background", root)));

		GameObject main = Obj("MainPanel", root);
		UIMainPanelController mainPanel = Add<UIMainPanelController>(main);
		GameObject play = PanelButton("Play", main, mainPanel, "ButtonPress", 0, 0);
		GameObject trophy = PanelButton("Trophy", main, mainPanel, "ButtonPress", -300, -200);
		GameObject settingsButton = PanelButton("Settings", main, mainPanel, "ButtonPress", 300, -200);
		GameObject legacy = Button("Legacy", main, 300, 200, 100);
		Add<UILegacyButtonController>(legacy, "levelName", "Legacy");
		Set(mainPanel, "btnPlay", play, "btnTrophy", trophy, "btnSettings", settingsButton, "legacyPopIn", Add<UIPopInTweenController>(legacy),
			"popInTweenControllers", new[] { play.GetComponent<UIPopInTweenController>(), trophy.GetComponent<UIPopInTweenController>(), settingsButton.GetComponent<UIPopInTweenController>() });

		GameObject settings = Obj("SettingsPanel", root);
		UISettingsPanelController settingsPanel = Add<UISettingsPanelController>(settings, "myTweener", Add<UIPopInTweenController>(settings));
		GameObject terms = Obj("Terms", settings);
		Set(settingsPanel, "termsTweener", Add<UIPopInTweenController>(terms), "btnCloseTerms", PanelButton("CloseTerms", terms, settingsPanel, "OnButtonPressed", 320, 180, false),
			"btnCookies", PanelButton("Cookies", settings, settingsPanel, "OnButtonPressed", -200, 0, false), "btnPrivacy", PanelButton("Privacy", settings, settingsPanel, "OnButtonPressed", 0, 0, false),
			"btnTermsOfUse", PanelButton("TermsOfUse", settings, settingsPanel, "OnButtonPressed", 200, 0, false), "btnExit", PanelButton("Exit", settings, settingsPanel, "OnButtonPressed", -320, 180, false),
			"btnCheat", PanelButton("Cheat", settings, settingsPanel, "OnButtonPressed", 320, -180, false));
		Add<UICheatButton>(settingsPanel.btnCheat);

		AddVehicleBuilderUI(root);
		AddTrophyRoomUI(root);
		AddRaceUI(root);
		Add<UIManager>(root, "firstPanel", mainPanel);
	}

	// A button of a panel: a click sends the panel the message with the button, and it pops in and out unless it shows with its panel.
	static GameObject PanelButton(string name, GameObject parent, UIPanelController panel, string message, float x, float y, bool popIn = true)
	{
		GameObject button = Button(name, parent, x, y, 100);
		Sprite(name.ToLower(), button);
		Add<UIButtonMessage>(button, "target", panel.gameObject, "functionName", message);
		if (popIn) Add<UIPopInTweenController>(button);
		return button;
	}
}
