// The new game's "Data" scene: DataManager and its data managers, each with a few entries (placeholder art),
// some unlocked in their inspector values and some locked.
using UnityEngine;
using static Build;
using VehicleCategory = VehiclePartCategoryData.VehiclePartCategory;
using MiniFigCategory = MiniFigurePartCategoryData.MiniFigCategory;

public static partial class Scenes
{
	static readonly EChasisType[] Chassis = { EChasisType.Four, EChasisType.Six, EChasisType.Helicopter };

	// The course pieces' IDs and chassis: the TrackData here make the Game scene's pieces of these IDs available.
	static readonly (string id, EChasisType chassis)[] TrackPieces = {
		("track_four_1", EChasisType.Four), ("track_four_2", EChasisType.Four), ("track_six_1", EChasisType.Six),
		("track_six_2", EChasisType.Six), ("track_helicopter_1", EChasisType.Helicopter), ("track_helicopter_2", EChasisType.Helicopter) };

	static void BuildData()
	{
		GameObject data = Obj("Data");
		Add<DataManager>(data);
		Add<GeneralDataManager>(data, "numCoins", 10);
		Add<ContentDataManager>(data);
		Add<FlurryController>(data);
		Add<FlurryDataManager>(Obj("Flurry", data));

		// Per category one part for each chassis and a second for Four; the Four vehicle is unlocked.
		GameObject vehicles = Obj("Vehicles", data);
		Add<VehiclePartDataManager>(vehicles);
		foreach (VehicleCategory category in new[] { VehicleCategory.Wheels, VehicleCategory.Body, VehicleCategory.Decoration })
		{
			GameObject parent = Obj(category.ToString(), vehicles);
			Add<VehiclePartCategoryData>(parent, "category", category);
			foreach (EChasisType chassis in Chassis) VehiclePart(parent, category + "_" + chassis, chassis, chassis == EChasisType.Four);
			VehiclePart(parent, category + "_" + EChasisType.Four + "2", EChasisType.Four, false);
		}

		GameObject miniFigs = Obj("MiniFigures", data);
		Add<MiniFigurePartDataManager>(miniFigs);
		foreach (MiniFigCategory category in new[] { MiniFigCategory.Hat, MiniFigCategory.Head, MiniFigCategory.Body, MiniFigCategory.Legs })
		{
			GameObject parent = Obj(category.ToString(), miniFigs);
			Add<MiniFigurePartCategoryData>(parent, "category", category);
			for (int i = 1; i <= 3; i++) MiniFigurePart(parent, category.ToString().ToLower() + "_" + i, i < 3);
		}

		GameObject trophies = Obj("Trophies", data);
		Add<NewTrophyDataManager>(trophies);
		for (int i = 1; i <= 3; i++) Set(Entry<NewTrophyData>(trophies, "Trophy_" + i, i < 3), "prefabPath", TrophyPrefab("Trophy_" + i, i + 1), "iconName", "trophy_" + i);

		GameObject tracks = Obj("Tracks", data);
		Add<TrackDataManager>(tracks);
		foreach (var piece in TrackPieces) Entry<TrackData>(tracks, piece.id, false);
	}

	// An unlockable entry, its object named by its ID (the managers sort by name).
	static T Entry<T>(GameObject parent, string id, bool unlocked) where T : IUnlockableData
	{
		return Add<T>(Obj(id, parent), "id", id, "isUnlocked", unlocked);
	}

	// A minifigure part: a mesh and a material named by its ID, which the dresser puts on the figure.
	static void MiniFigurePart(GameObject category, string id, bool unlocked)
	{
		Set(Entry<MiniFigurePartData>(category, id, unlocked), "meshes", new[] { new Mesh { name = id } }, "materials", new[] { new Material(Shader.Find("Diffuse")) { name = id } }, "iconName", id);
	}

	static void VehiclePart(GameObject category, string id, EChasisType chassis, bool unlocked)
	{
		Set(Entry<VehiclePartData>(category, id, unlocked), "_chasisType", chassis, "prefabPath", "Vehicles/" + id, "iconName", id);
		Engine.RegisterResource("Vehicles/" + id, VehiclePartPrefab(id));
	}

	// A vehicle part's prefab, as VehiclePartData instantiates and unloads it: its sub-parts to drag on (wheels from
	// the front, the others from above); the body has the driver's seat.
	static GameObject VehiclePartPrefab(string id)
	{
		GameObject prefab = Engine.Prefab(id);
		Add<VehiclePartController>(prefab);
		if (id.StartsWith("Wheels"))
			Add<VehicleWheelController>(prefab, "frontWheelTransform", new[] { Wheel(prefab, id + "_Front", 1.5f) }, "backWheelTransforms", new[] { Wheel(prefab, id + "_Back", -1.5f) });
		else SubPart(prefab, id + "_Top", 0f, new Vector3(0, 3, 0));
		if (id.StartsWith("Body")) Add<VehicleDriverSeatController>(Obj("DriverSeat", prefab, 0, 1));
		RacePart(prefab, id);
		return prefab;
	}
}
