// The new game's race: handling modifiers, coins along the course, taps on the course in the Game scene; the
// course pieces' ground, triggers and activators; the vehicle parts' controls; the control panel, tutorial
// finger, input capture and unlocked-content presenter in the UI scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	static int TrackLayer { get { return LayerMask.NameToLayer("Track"); } }
	static int IgnoreRaycastLayer { get { return LayerMask.NameToLayer("Ignore Raycast"); } }

	static partial void AddRaceGame(GameObject game)
	{
		// Each decoration's handling; its turbo raises top speed, acceleration and engine pitch.
		GameObject modifiers = Obj("SpeedModifiers", game);
		Add<SpeedModifierManager>(modifiers);
		foreach (string id in Chassis.Select(c => "Decoration_" + c).Append("Decoration_Four2"))
		{
			GameObject modifier = Obj(id, modifiers);
			Add<VehicleModifier>(modifier, "_id", id);
			Add<VehicleSpeedModifier>(modifier, "_id", id, "_enableMaximumSpeedModifier", true, "_maximumSpeed", 25f, "_acceleration", 1.5f, "_pitch", 1.2f);
		}

		// Coins in rows of three along the course's spline, put on the ground below it.
		GameObject coin = Engine.Prefab("TrackCoin");
		coin.layer = IgnoreRaycastLayer;
		Add<BoxCollider>(coin);
		Animation spin = Add<Animation>(coin);
		foreach (string clip in new[] { "coin_spin", "coin_quick_spin" }) spin.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, clip);
		GameObject spawner = Obj("CoinSpawner", game);
		Add<CoinStructure>(Obj("CoinRow", spawner), "validAfterNull", true, "supported", CoinStructure.SupportedType.Car | CoinStructure.SupportedType.Helicopter,
			"positions", new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(2, 1) });
		Add<CoinSpawner>(spawner, "coinPrefab", Add<CoinController>(coin, "coinRenderer", Add<MeshRenderer>(coin)), "layerMask", new LayerMask { value = 1 << TrackLayer });
		GameObject burst = Engine.Prefab("CoinBurst");
		Add<ParticleSystem>(burst);
		Pool(game, Add<CoinParticleController>(burst), 12);

		// Taps reach the activators (Default layer) through the main camera.
		Add<RaycastInput>(game, "layerMask", new LayerMask { value = 1 });
		foreach (SoundEffectID id in new[] { SoundEffectID.CoinPickup, SoundEffectID.Jump, SoundEffectID.Horn, SoundEffectID.Helicopter, SoundEffectID.Legs, SoundEffectID.Greeting })
			SoundEffect(game, id, id.ToString().ToLower());
	}

	// A course piece's ground on the Track layer under its nodes, and what stands on it: the garage and a camera trigger
	// at the start, a gate that stops the car until its lever is tapped, lights and in-course trophies, the goal and its fireworks.
	static void RacePiece(GameObject piece, string id)
	{
		GameObject ground = Obj("Ground", piece, 25, -1);
		ground.layer = TrackLayer;
		Add<BoxCollider>(ground).size = new Vector3(50, 2, 10);
		switch (id)
		{
			case "track_start":
				Add<GarageTrackController>(piece, "doorAnimation", Animated(Obj("GarageDoor", piece, -10, 0, 8), "DoorOpen"));
				Trigger<CameraTrigger>(piece, "CameraTrigger", 10);
				break;
			case "track_four_1":
				GameObject lever = Button("Lever", piece, 10, 2, 3);
				Add<MeshFilter>(lever).sharedMesh = new Mesh { name = "Lever" };
				Add<MeshRenderer>(lever).sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Lever" };
				Material highlight = new Material(Shader.Find("Highlight")) { name = "Highlight" };
				TrophyHighlight glow = Add<TrophyHighlight>(lever, "opaqueMaterial", highlight, "transparentMaterial", highlight, "highlightKey", "lever");
				GameObject gate = Obj("Gate", piece, 20, 2);
				Animated(gate, "GateOpen");
				Trigger<TrackTriggerController>(piece, "StopTrigger", 15, "type", TrackTriggerType.StopCar, "triggerAnimation", Add<AnimationController>(gate),
					"activators", new[] { Add<TrackActivatorController>(lever) }, "activatorHighlightObj", lever.GetComponent<TrackActivatorController>(),
					"highlightEnabledOnTriggerEnter", true, "highlights", new[] { glow }, "useMinifigCheer", true, "giveCoins", true, "coinCount", 2);
				break;
			case "track_four_2":
				GameObject lights = Obj("TrackLights", piece, 30, 5, 5);
				Add<TrackLights>(lights, "groups", Enumerable.Range(1, 2).Select(i => new TrackLights.Group { lights = new[] { Add<Light>(Obj("Lamp" + i, lights, i)) } }).ToArray());
				Trigger<TrackTriggerController>(piece, "LightsTrigger", 20, "type", TrackTriggerType.Method, "methodObject", lights, "methodName", "Activate");
				foreach (int i in new[] { 1, 3 }) Add<InGameTrophyController>(Obj("InCourseTrophy_" + i, piece, 40, 3, 5), "trophyID", "Trophy_" + i, "illegalParts", new string[0]);
				break;
			case "track_end":
				Trigger<TrackTriggerController>(piece, "Goal", 25, "type", TrackTriggerType.Goal);
				Add<FireworksController>(piece, "fireworkParticleSystem", Add<ParticleSystem>(Obj("Fireworks", piece, 25, 10, 5)), "numRockets", 5,
					"delayRange", new Vector2(0.2f, 0.4f), "maxOffset", 4f, "colors", new[] { Color.red, Color.blue, Color.white });
				break;
		}
	}

	// A trigger box above the track, kept out of the taps' raycasts.
	static T Trigger<T>(GameObject piece, string name, float x, params object[] fields) where T : Component
	{
		GameObject go = Obj(name, piece, x, 2);
		go.layer = IgnoreRaycastLayer;
		return Add<T>(go, fields);
	}

	static Animation Animated(GameObject go, string clip)
	{
		Animation animation = Add<Animation>(go, "clip", new AnimationClip { name = clip, length = 1f });
		animation.AddClip(animation.clip, clip);
		return animation;
	}

	// A vehicle part's controls and what they act on: every body drives, the Four wheels jump, the decorations sound
	// the horn (Four), boost (Four2), flash lights (Six) or hover (Helicopter); wheels turn about their centre of mass.
	static void RacePart(GameObject prefab, string id)
	{
		List<VehiclePartControlData> controls = new List<VehiclePartControlData>();
		VehicleWheelController wheels = prefab.GetComponent<VehicleWheelController>();
		if (wheels != null) Set(wheels, "centerMass", Obj("CenterMass", prefab).transform, "sound", SoundEffectID.Legs);
		if (id.StartsWith("Body")) controls.Add(Control(ControlButtonType.Drive, ControlButtonAnchor.Right));
		if (id == "Wheels_Four") controls.Add(Control(ControlButtonType.Jump, ControlButtonAnchor.Left));
		if (id == "Decoration_Four" || id == "Decoration_Six") controls.Add(Control(ControlButtonType.Speaker, ControlButtonAnchor.Center));
		if (id == "Decoration_Six") Add<VehicleLightController>(prefab, "lights", new[] { Add<Light>(Obj("Light1", prefab, -1)), Add<Light>(Obj("Light2", prefab, 1)) }, "sound", SoundEffectID.Horn);
		if (id == "Decoration_Four2")
		{
			controls.Add(Control(ControlButtonType.Turbo, ControlButtonAnchor.Center));
			Add<VehicleTurboController>(prefab, "fireObjs", new[] { Obj("Fire", prefab, -2) });
		}
		if (id == "Decoration_Helicopter")
		{
			controls.Add(Control(ControlButtonType.Hover, ControlButtonAnchor.Left));
			Add<VehicleFlightController>(prefab, "type", VehicleFlightType.Helicopter);
			Add<VehicleChopperController>(prefab, "rotorAnimation", Animated(prefab, "Rotor").clip);
		}
		Set(prefab.GetComponent<VehiclePartController>(), "controls", controls.ToArray());
	}

	static VehiclePartControlData Control(ControlButtonType type, ControlButtonAnchor anchor)
	{
		VehiclePartControlData data = new VehiclePartControlData();
		Set(data, "type", type, "anchor", anchor);
		return data;
	}

	// The in-game panel: control buttons at three anchors, the minifigure button at the top or bottom left, all popping
	// in with the panel and the coin panel; the tutorial finger under the UI camera; the input capture and the presenter.
	static partial void AddRaceUI(GameObject root)
	{
		GameObject panel = root.transform.Find("InGamePanel").gameObject, controls = Obj("ControlPanel", panel);
		Transform[] anchors = new[] { Obj("Left", controls, -380, -300), Obj("Center", controls, 0, -300), Obj("Right", controls, 380, -300) }.Select(a => a.transform).ToArray();
		GameObject top = Button("MiniFigTop", controls, -400, 150, 100), bottom = Button("MiniFigBottom", controls, -400, -200, 100);
		foreach (GameObject button in new[] { top, bottom }) Add<UIButtonMessage>(button, "target", controls, "functionName", "PressMiniFigBtn");
		Add<UIControlPanelController>(controls, "leftAnchor", anchors[0], "centerAnchor", anchors[1], "rightAnchor", anchors[2], "topMinifigButton", top.transform,
			"bottomMinifigButton", bottom.transform, "prefabs", new[] { ControlButtonType.Drive, ControlButtonType.Jump, ControlButtonType.Hover, ControlButtonType.Speaker, ControlButtonType.Turbo }.Select(ControlButton).ToArray());
		Set(panel.GetComponent<UIInGamePanelController>(), "buttonTweens", new[] { Add<UIPopInTweenController>(controls) },
			"otherTweens", new[] { Add<UIPopInTweenController>(root.transform.Find("CoinPanel").gameObject) });

		GameObject tutorial = Obj("Tutorial", root.GetComponentInChildren<Camera>().gameObject);
		Sprite("Finger", tutorial);
		Add<UITutorialController>(tutorial);
		GameObject capture = Obj("CaptureInput", root);
		Add<BoxCollider>(capture, "size", new Vector3(2000, 2000, 1), "enabled", false);
		Add<CaptureInput>(capture);
		Add<UnlockedContentPresenterController>(Obj("UnlockedContent", root));
	}

	static UIControlButtonController ControlButton(ControlButtonType type)
	{
		GameObject button = Engine.Prefab(type + "Button");
		Add<BoxCollider>(button).size = Vector3.one * 150;
		Add<UISprite>(button, "spriteName", "btn_" + type.ToString().ToLower());
		return Add<UIControlButtonController>(button, "type", type);
	}
}
