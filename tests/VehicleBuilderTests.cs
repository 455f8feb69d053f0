/*
 * Builds the Four vehicle through the play flow. Each part is chosen in the selector, and each of
 * its sub-parts is dragged onto the spawned part. The tests then check the part list, combined
 * mesh, panel, course, assemble effect and undo. Attach relies on Choose, and BuildVehicle chains
 * Attach in body, wheels, decoration order, which is also the order GetPartIDs reports. The waits
 * let each spawn or attach finish before the next input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleBuilderTests
{
	// Taps the selector's item of that part and waits for its sub-parts to come in.
	static void Choose(Player player, string id)
	{
		Play.Select(id);
		player.Do("wait 1.5");
	}

	/// <summary>
	/// Sub-part objects are named part_subPart and dropped onto the part's clone, for example
	/// Wheels_Four_Front onto Wheels_Four(Clone).
	/// </summary>
	static void Attach(Player player, string part, params string[] subParts)
	{
		Choose(player, part);
		foreach (string subPart in subParts) { player.Do("drag " + part + "_" + subPart + " " + part + "(Clone)"); player.Do("wait 0.5"); }
		player.Do("wait 1");
	}

	// From the main menu: Play, then the Four body, its wheels and decoration.
	public static Player BuildVehicle()
	{
		Player player = Play.FromMainMenu("Play");
		Choose(player, "Body_Four2");
		// Choosing a part only shows it, and nothing is on the vehicle until its sub-parts are
		// attached.
		Assert.Empty(VehicleController.Instance.GetPartIDs());
		Attach(player, "Body_Four", "Top");
		Attach(player, "Wheels_Four", "Front", "Back");
		Attach(player, "Decoration_Four", "Top");
		return player;
	}

	[Fact]
	public void DraggedOnPartsBuildTheVehicleWhoseChassisPicksTheCourse()
	{
		BuildVehicle();
		Assert.Equal(new[] { "Body_Four", "Wheels_Four", "Decoration_Four" }, VehicleController.Instance.GetPartIDs());
		// Attached body sub-parts are merged into Rotater/Combined, while the wheel sub-parts stay
		// as their own objects.
		Assert.Null(Player.Find("Body_Four_Top"));
		Assert.NotNull(Player.Find("Rotater/Combined"));
		Assert.NotNull(Player.Find("Wheels_Four_Front"));
		Assert.Equal(UIMiniFigureBuilderPanelController.Instance, UIManager.Instance.CurrentPanel);
		string[] course = Object.FindObjectsOfType<TrackController>().Select(t => t.ID).ToArray();
		Assert.Contains("track_four_1", course);
		// Every track of the course must be a start, end or Four track.
		Assert.All(course, id => Assert.Matches("start|end|four", id));
	}

	[Fact]
	public void AssembleEffectPlaysAtTheAttachedSubPart()
	{
		Player player = Play.FromMainMenu("Play");
		Choose(player, "Body_Four");
		player.Do("drag Body_Four_Top Body_Four(Clone)");
		player.Do("wait 0.5");
		Vector3 effect = Object.FindObjectsOfType<AssembleEffectController>().Single(e => !e.isInPool).transform.position;
		Assert.Equal(0f, (effect - Player.Find("Body_Four_Top").transform.position).magnitude, 3);
	}

	[Fact]
	public void SubPartsOfALaterAssemblyLayerComeInWhenALayerIdIsSkipped()
	{
		Player player = Play.FromMainMenu("Play");
		GameObject prefab = (GameObject)Resources.Load("Vehicles/Body_Four");
		// Moves the prefab's single sub-part to layer 1 and gives the part two rotations, so
		// attaching Top ends on a later layer and the selector then offers only wheels.
		Build.Set(prefab.GetComponentsInChildren<VehicleSubPartController>(true).Single(), "_assemblyLayerId", 1);
		Build.Set(prefab.GetComponent<VehiclePartController>(), "assemblyRotations", new VehicleRotationController.VehicleRotationType[2]);
		Attach(player, "Body_Four", "Top");
		Assert.All(Object.FindObjectsOfType<UISelectorItemController>(), i => Assert.StartsWith("Wheels", i.Data.ID));
	}

	[Fact]
	public void CombinedMeshOfAScaledVehicleKeepsItsScale()
	{
		Player player = Play.FromMainMenu("Play");
		VehicleController.Instance.transform.localScale = Vector3.one * 2f;
		Attach(player, "Body_Four", "Top");
		Attach(player, "Wheels_Four", "Front", "Back");
		Attach(player, "Decoration_Four", "Top");
		Assert.Equal(Vector3.one, Player.Find("Rotater/Combined").transform.localScale);
	}

	[Fact]
	public void UndoRemovesThePartBeingAttachedThenTheLastAttached()
	{
		Player player = Play.FromMainMenu("Play");
		Attach(player, "Body_Four", "Top");
		Choose(player, "Wheels_Four");
		player.Do("click Undo");
		player.Do("wait 1");
		// The first undo drops only the wheels that were chosen but not attached.
		Assert.Equal(new[] { "Body_Four" }, VehicleController.Instance.GetPartIDs());
		Assert.Null(Player.Find("Wheels_Four(Clone)"));
		player.Do("click Undo");
		player.Do("wait 1");
		Assert.Empty(VehicleController.Instance.GetPartIDs());
		Assert.All(Object.FindObjectsOfType<UISelectorItemController>(), i => Assert.StartsWith("Body", i.Data.ID));
	}
}
