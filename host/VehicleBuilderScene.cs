// The new game's vehicle builder and minifigure step: their part of the Game and UI scenes.
using System.Linq;
using UnityEngine;
using static Build;
using MiniFigCategory = MiniFigurePartCategoryData.MiniFigCategory;

public static partial class Scenes
{
	/// <summary>
	/// Pool and SoundEffect reuse the Game scene's one PoolManager and SoundEffectManager, so this
	/// can run before or after the trophy room and race parts add theirs.
	/// </summary>
	static partial void AddVehicleBuilderGame(GameObject game)
	{
		GameObject camera = GameObject.Find("Main Camera");
		Add<Rigidbody>(camera);
		Add<CameraController>(camera);
		Add<MiniFigureCameraController>(Obj("MiniFigureCamera", camera, 0, -2, 8));

		GameObject vehicle = Engine.Prefab("Vehicle");
		Add<Rigidbody>(vehicle);
		Add<VehicleHandlingController>(vehicle, "wheelModelTransforms", new Transform[0], "upForce", 40f);
		Audio(vehicle, "engine", 1f, true);
		GameObject rotater = Obj("Rotater", vehicle);
		Add<VehicleRotationController>(rotater);
		Add<VehicleController>(vehicle, "rotaterTransform", rotater.transform, "vehicleMeshCombiner", Add<VehicleCombineMeshController>(rotater));
		// The vehicle object above is handed over as the prefab to build from, not placed in the
		// scene itself; its parts are set at a build height of 1.
		Add<VehicleBuilderController>(game, "vehiclePrefab", vehicle, "buildHeight", 1f);
		Add<MiniFigureBuilderController>(game, "miniFigurePrefab", MiniFigurePrefab());

		// The garage position is a child of the start piece, so it travels with the prefab handed
		// over as startTrackPrefab below.
		TrackController start = TrackPiece("track_start", EChasisType.All);
		Add<MiniFigureGaragePosition>(Obj("Garage", start.gameObject, -10, 0, 5));
		// Start and end allow All, whose bits match any chassis mask; each middle piece carries
		// its own chassis flags, so a builder can filter pieces by the chosen chassis.
		Add<TrackBuilderController>(Obj("Track", game), "backgroundPrefab", Engine.Prefab("Background"), "startTrackPrefab", start,
			"endTrackPrefab", TrackPiece("track_end", EChasisType.All), "trackPartPrefabs", TrackPieces.Select(p => TrackPiece(p.id, p.chassis)).ToArray(),
			"middleground", Add<TrackMiddleground>(Obj("Middleground", game)));

		GameObject effect = Engine.Prefab("AssembleEffect");
		Add<ParticleSystem>(effect);
		Pool(game, Add<AssembleEffectController>(effect), 4);
		// SoundEffect adds an id only when the manager has no child of that name, so Pop and
		// Assemble, also added by the trophy room, and Greeting, also added by the race, exist
		// once.
		foreach (SoundEffectID id in new[] { SoundEffectID.Pop, SoundEffectID.Assemble, SoundEffectID.Greeting }) SoundEffect(game, id, id.ToString().ToLower());
	}

	static partial void AddVehicleBuilderUI(GameObject root)
	{
		GameObject builder = Obj("VehicleBuilderPanel", root);
		GameObject selector = Obj("VehiclePartSelector", builder, 0, -165);
		GameObject items = Obj("Items", selector);
		Add<UIPanel>(items, "baseClipRegion", new Vector4(0, 0, 800, 150));
		Add<UIScrollView>(items);
		// The selector is added inside the panel's field list, so the panel gets the same instance
		// that sits on the selector object.
		UIVehicleBuilderPanelController panel = Add<UIVehicleBuilderPanelController>(builder, "vehiclePartSelector", Add<UISelectorController>(selector,
			"selectorItemPrefab", SelectorItem("PartItem"), "backgroundTexture", Add<UITexture>(Obj("Background", selector)), "itemsParent", items.transform));
		Set(panel, "undoTweener", PanelButton("Undo", builder, panel, "OnPressUndo", -320, 180).GetComponent<UIPopInTweenController>());

		GameObject figureBuilder = Obj("MiniFigureBuilderPanel", root), figureSelector = Obj("MiniFigureSelector", figureBuilder);
		MiniFigCategory[] categories = { MiniFigCategory.Hat, MiniFigCategory.Head, MiniFigCategory.Body, MiniFigCategory.Legs };
		// Each category's carousel sits 130 lower than the one before: Hat at y 200, Head 70, Body
		// -60, Legs -190.
		UICarouselController[] carousels = categories.Select((c, i) => Carousel(c.ToString(), figureSelector, 200 - i * 130)).ToArray();
		GameObject continueButton = Button("Continue", figureSelector, 320, -180, 100);
		Add<UIButtonMessage>(continueButton, "target", figureSelector, "functionName", "OnPressContinue");
		// The tween list holds the four carousels' tweens in category order, then the continue
		// button's, five in all.
		Add<UIMiniFigureBuilderPanelController>(figureBuilder, "miniFigureSelectorController", Add<UIMiniFigureSelectorController>(figureSelector,
			"selectors", carousels, "selectorCategories", categories, "tweenControllers", carousels.Select(c => c.GetComponent<UIPopInTweenController>()).Append(Add<UIPopInTweenController>(continueButton)).ToArray()));

		// AddRaceUI looks up "InGamePanel" by name and reads this controller, so this must run
		// before it.
		Add<UIInGamePanelController>(Obj("InGamePanel", root));
	}

	// The minifigure: the dresser's slots under one mesh combiner, and the clips the figure plays.
	static MiniFigureController MiniFigurePrefab()
	{
		GameObject figure = Engine.Prefab("MiniFigure"), model = Obj("Model", figure);
		// The slot order fixes the dresser's indices: 0 Hat and 1 Hat2 are both hat slots, 2 Face,
		// 3 Body, 4 Legs.
		MeshFilter[] slots = new[] { "Hat", "Hat2", "Face", "Body", "Legs" }.Select(n => { GameObject slot = Obj(n, model); Add<MeshRenderer>(slot); return Add<MeshFilter>(slot); }).ToArray();
		Add<MiniFigureDresserController>(figure, "hat", new[] { slots[0], slots[1] }, "face", slots[2], "body", new[] { slots[3] }, "legs", new[] { slots[4] });
		Animation animation = Add<Animation>(figure);
		foreach (string clip in new[] { "Default", "Wave", "SitDown", "SmileAndWave" }) animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		Add<MiniFigureAnimationController>(figure);
		// Only the model's children are combined; the animation and dresser stay on the figure
		// root.
		return Add<MiniFigureController>(figure, "partsToCombine", new[] { Add<MeshCombine>(model) });
	}

	// A carousel of one minifigure category: items are turned to its centre.
	static UICarouselController Carousel(string name, GameObject parent, float y)
	{
		GameObject carousel = Obj(name, parent, 0, y);
		return Add<UICarouselController>(carousel, "selectorItemPrefab", SelectorItem(name + "Item"), "itemsParent", Obj("Items", carousel).transform);
	}

	// A course piece: two nodes along x for the course's spline.
	static TrackController TrackPiece(string id, EChasisType chassis)
	{
		GameObject piece = Engine.Prefab(id), nodes = Obj("Nodes", piece);
		// Two nodes at x 0 and 25; RacePiece then adds the ground and any id-specific pieces
		// before the TrackController is added.
		for (int i = 0; i < 2; i++) Obj("Node" + i, nodes, i * 25);
		RacePiece(piece, id);
		return Add<TrackController>(piece, "_id", id, "_chasisTypesAllowed", chassis, "nodeParent", nodes.transform);
	}

	// A sub-part to drag onto the vehicle: it comes in along its offset and attaches at its place in the part.
	static GameObject SubPart(GameObject part, string name, float x, Vector3 offset)
	{
		GameObject go = Obj(name, part, x);
		go.layer = LayerMask.NameToLayer("Vehicle Part");
		// Sub-parts start with no disallowed parts.
		Add<VehicleSubPartController>(go, "assemblyOffset", offset, "illigalParts", new string[0]);
		Add<MeshFilter>(go).sharedMesh = new Mesh { name = name };
		Add<MeshRenderer>(go).sharedMaterial = new Material(Shader.Find("Diffuse"));
		return go;
	}

	// A wheel comes in from the front; its mesh stays out of the vehicle's combined mesh, to turn.
	static Transform Wheel(GameObject part, string name, float x)
	{
		// The offset of -3 on z sets the side a wheel comes in from.
		GameObject wheel = SubPart(part, name, x, new Vector3(0, 0, -3));
		// The marker keeps the wheel's mesh separate from the vehicle's combined mesh, so it can
		// still turn on its own.
		Add<DontCombineController>(wheel);
		return wheel.transform;
	}

	// A selector item: its background's scale, the sprite's size in pixels, spaces the items.
	static UISelectorItemController SelectorItem(string name)
	{
		GameObject item = Engine.Prefab(name), background = Obj("Background", item);
		// Every selector item gets the same 150 by 150 background, so items built from any
		// selector are spaced alike.
		background.transform.localScale = new Vector3(150, 150, 1);
		return Add<UISelectorItemController>(item, "backgroundSprite", Add<UISprite>(background), "iconSprite", Add<UISprite>(Obj("Icon", item)));
	}
}
