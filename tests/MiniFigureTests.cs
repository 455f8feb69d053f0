/*
 * Tests the minifigure selector shown after building a vehicle: carousels are turned by selecting
 * items, and Continue either seats the dressed figure or turns away a locked part.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniFigureTests
{
	// Taps a carousel's item of that part, which turns the carousel to it.
	static void Turn(Player player, string id)
	{
		Play.Select(id);
		player.Do("wait 1");
	}

	[Fact]
	public void ContinueDressesTheFigureInTheChosenPartsAndSeatsItInTheVehicle()
	{
		Player player = VehicleBuilderTests.BuildVehicle();
		player.Do("wait 1");
		Turn(player, "hat_2");
		Turn(player, "legs_2");
		player.Do("click Continue");
		Assert.False(UIMiniFigureSelectorController.Instance.IsVisible);
		player.Do("wait 5");
		Transform figure = MiniFigureController.Instance.transform;
		Assert.Equal(Player.Find("DriverSeat").transform, figure.parent);
		Assert.Equal(Vector3.zero, figure.localPosition);
		// Only the Combined meshes are compared, sorted by material name, so the unchanged body
		// and head keep their first entries beside the chosen hat and legs.
		Assert.Equal(new[] { "body_1", "hat_2", "head_1", "legs_2" },
			figure.GetComponentsInChildren<MeshRenderer>().Where(r => r.name == "Combined").Select(r => r.sharedMaterial.name).OrderBy(n => n));
		Assert.Equal(UIInGamePanelController.Instance, UIManager.Instance.CurrentPanel);
	}

	[Fact]
	public void ContinueOnALockedPartScrollsToAnUnlockedOne()
	{
		Player player = VehicleBuilderTests.BuildVehicle();
		player.Do("wait 1");
		Turn(player, "head_3");
		player.Do("click Continue");
		player.Do("wait 1");
		// No figure is made for a locked choice, and the head carousel goes back to head_1.
		Assert.Null(MiniFigureController.Instance);
		Assert.Equal("head_1", Player.Find("MiniFigureSelector/Head").GetComponent<UICarouselController>().GetChosenPartData().ID);
	}
}
