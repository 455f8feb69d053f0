/*
 * Runs the new game's race into its coin counter and checks what a full counter does. It unlocks a
 * locked part, pauses the race while showing it, saves it and then resumes. With nothing left to
 * unlock, the race runs on. Each test starts from RaceTests.StartRace with a save file of its own.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinTests
{
	// Picks up as many coins of the course as the counter holds.
	static void PickUpAllCoins(Player player)
	{
		// The loop count follows NumCoins, so the counter fills whatever its size.
		for (int i = 1; i <= GeneralDataManager.Instance.NumCoins; i++) player.Do("trigger TrackCoin(Clone)#" + i + " Wheels_Four_Front");
	}

	[Fact]
	public void AFullCounterUnlocksALockedPartShowsAndSavesItAndTheRaceGoesOn()
	{
		Player player = RaceTests.StartRace();
		PickUpAllCoins(player);
		// A zero time scale right after the last coin shows the race is paused while the unlock is
		// shown, with the input-capture collider switched on.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(CaptureInput.Instance.collider.enabled);
		player.Do("wait 5");
		Assert.NotNull(Player.Find("UnlockedContent/Wheels_Four2(Clone)"));
		Assert.True(VehiclePartDataManager.Instance.GetParts().First(p => p.ID == "Wheels_Four2").IsUnlocked);
		Assert.True(SaveDataString.Load("vehicles").GetBool("Wheels_Four2", 0, false));
		// After the second wait the unlock is over: time runs again, the shown part is gone, and
		// the counter and every panel coin are empty again.
		player.Do("wait 5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Player.Find("UnlockedContent/Wheels_Four2(Clone)"));
		Assert.Equal(0, LevelStatsController.Instance.Points);
		Assert.All(Player.Find("CoinPanel").GetComponentsInChildren<UICoinController>(), c => Assert.Equal("point_empty", c.GetComponent<UISprite>().spriteName));
		// The car's search along the course catches up with the last coin.
		player.Do("wait 5");
		player.Do("press DriveButton(Clone)");
		Assert.True(VehicleHandlingController.Instance.WheelController.FrontWheelColliders[0].motorTorque > 0f);
	}

	[Fact]
	public void TheUnlockedPartIsOfTheKindWithTheLargerLockedShare()
	{
		Play.Start("Load").Do("wait 5");
		Assert.IsType<VehiclePartData>(ContentDataManager.Instance.UnlockContent());
		// Unlocking every locked vehicle part but the first three shifts the larger locked share
		// to minifigure parts.
		foreach (VehiclePartData part in VehiclePartDataManager.Instance.GetLockedParts().Skip(3)) part.Unlock();
		Assert.IsType<MiniFigurePartData>(ContentDataManager.Instance.UnlockContent());
	}

	[Fact]
	public void WithNothingLeftToUnlockAFullCounterLeavesTheRaceRunning()
	{
		Player player = RaceTests.StartRace();
		ContentDataManager.Instance.UnlockEverything();
		PickUpAllCoins(player);
		player.Do("wait 1");
		Assert.Equal(1f, Time.timeScale);
		// With nothing to unlock, the points are kept at the full count instead of being reset.
		Assert.Equal(GeneralDataManager.Instance.NumCoins, LevelStatsController.Instance.Points);
		player.Do("wait 5");
		player.Do("press DriveButton(Clone)");
		Assert.True(VehicleHandlingController.Instance.WheelController.FrontWheelColliders[0].motorTorque > 0f);
	}
}
