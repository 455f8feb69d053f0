/*
 * Checks the end of the new game's race: a goal trigger from the front wheel unlocks and saves
 * Trophy_3, opens the trophy panel with that trophy built, and leaves no vehicle behind.
 */
using UnityEngine;
using Xunit;

public class FinishTests
{
	[Fact]
	public void GoalUnlocksAndSavesTheLockedTrophyWhichTheTrophyPanelBuildsWithoutTheVehicle()
	{
		Player player = RaceTests.StartRace();
		player.Do("trigger Goal Wheels_Four_Front");
		player.Do("wait 4");
		Assert.True(NewTrophyDataManager.Instance.IsTrophyUnlocked("Trophy_3"));
		Assert.True(SaveDataString.Load("trophies").GetBool("Trophy_3", 0, false));
		Assert.Equal(UITrophyPanelController.Instance, UIManager.Instance.CurrentPanel);
		Assert.Equal("Trophy_3(Clone)", TrophyBuilderController.Instance.GetTrophyController().name);
		Assert.Null(VehicleController.Instance);
		Assert.Null(Player.Find("Wheels_Four_Front"));
	}
}
