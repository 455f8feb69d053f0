/*
 * Runs the new game's race once RaceTests.StartRace has built the Four vehicle and seated the
 * figure. The tests check the control buttons, wheel torques, the speed cap, the stop gate with
 * its lever, and the coins on the course. Other test classes also use StartRace to reach a running
 * race.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// Builds the Four vehicle (drive, jump and horn parts), seats the figure and waits for the race to start.
	public static Player StartRace()
	{
		Player player = VehicleBuilderTests.BuildVehicle();
		player.Do("wait 1");
		player.Do("click Continue");
		player.Do("wait 5");
		return player;
	}

	/// <summary>
	/// Reads the first front wheel collider of the vehicle in play, so it is only read after the
	/// race has started.
	/// </summary>
	static WheelCollider Front { get { return VehicleHandlingController.Instance.WheelController.FrontWheelColliders[0]; } }

	[Fact]
	public void RaceShowsAButtonPerPartControlAndDriveTurnsTheFrontWheelsUntilReleased()
	{
		Player player = StartRace();
		Assert.Equal(new[] { "Center Speaker", "Left Jump", "Right Drive" },
			Object.FindObjectsOfType<UIControlButtonController>().Select(b => b.transform.parent.name + " " + b.Type).OrderBy(s => s));
		Assert.NotNull(Player.Find("MiniFigTop"));
		Assert.Null(Player.Find("MiniFigBottom"));
		Assert.Null(Player.Find("InCourseTrophy_3"));
		Assert.True(Player.Find("InGame").GetComponent<AudioSource>().isPlaying);
		player.Do("press DriveButton(Clone)");
		player.Do("wait 0.5");
		// Half a second of Drive brings the torque into the 35 to 40 range with no brake on the
		// back wheels; releasing drops it to 0 and brakes the front wheels at 40.
		Assert.InRange(Front.motorTorque, 35f, 40f);
		Assert.Equal(0f, VehicleHandlingController.Instance.WheelController.BackWheelColliders[0].brakeTorque);
		player.Do("release DriveButton(Clone)");
		Assert.Equal(0f, Front.motorTorque);
		Assert.Equal(40f, Front.brakeTorque);
		player.Do("click JumpButton(Clone)");
		Assert.True(VehicleController.Instance.rigidbody.velocity.y > 0f);
	}

	[Fact]
	public void AFastFallCapsNoHorizontalSpeedButAFastRunIsCappedAtTopSpeed()
	{
		Player player = StartRace();
		Rigidbody body = VehicleHandlingController.Instance.rigidbody;
		// A fall at -20 keeps x at 2, while a run at 30 with little vertical speed is cut to the
		// top speed of 15 within 0.1 s.
		body.velocity = new Vector3(2, -20, 0);
		player.Do("wait 0.1");
		Assert.Equal(2f, body.velocity.x, 3);
		body.velocity = new Vector3(30, -1, 0);
		player.Do("wait 0.1");
		Assert.Equal(15f, body.velocity.x, 3);
	}

	[Fact]
	public void StopTriggerStopsTheCarUntilItsHighlightedLeverIsTappedWhichGivesCoins()
	{
		Player player = StartRace();
		player.Do("trigger StopTrigger Wheels_Four_Front");
		// The car's search along the course catches up with the gate.
		player.Do("wait 5");
		player.Do("press DriveButton(Clone)");
		player.Do("wait 1.5");
		// While stopped at the gate, Drive gives no torque, and the lever stays highlighted with
		// the finger hint until it is tapped; the tap opens the gate and gives 2 points.
		Assert.Equal(0f, Front.motorTorque);
		Assert.True(Player.Find("Finger").GetComponent<UISprite>().enabled);
		Assert.Equal("Highlight", Player.Find("Lever").renderer.sharedMaterial.name);
		player.Do("tap Lever");
		Assert.True(Player.Find("Gate").GetComponent<Animation>().isPlaying);
		player.Do("wait 1");
		Assert.False(Player.Find("Finger").GetComponent<UISprite>().enabled);
		Assert.Equal("Lever", Player.Find("Lever").renderer.sharedMaterial.name);
		Assert.Equal(2, LevelStatsController.Instance.Points);
		player.Do("press DriveButton(Clone)");
		Assert.True(Front.motorTorque > 0f);
		player.Do("trigger LightsTrigger Wheels_Four_Front");
		Assert.Contains(Player.Find("TrackLights").GetComponentsInChildren<Light>(), l => l.enabled);
	}

	[Fact]
	public void CoinsLieInRowsOnTheCourseAndATouchedOneCountsAndLightsInThePanel()
	{
		Player player = StartRace();
		CoinController[] coins = Object.FindObjectsOfType<CoinController>();
		Assert.Equal(21, coins.Length);
		Assert.All(coins, c => Assert.Equal(1f, c.transform.position.y, 3));
		// The coins spread between 100 and 175 units along x, all at height 1.
		Assert.InRange(coins.Max(c => c.transform.position.x) - coins.Min(c => c.transform.position.x), 100f, 175f);
		player.Do("trigger TrackCoin(Clone) Wheels_Four_Front");
		player.Do("trigger TrackCoin(Clone) Wheels_Four_Front");
		Assert.Equal(1, LevelStatsController.Instance.Points);
		Assert.Equal("point_filled", Player.Find("CoinPanel/Coin(Clone)").GetComponent<UISprite>().spriteName);
	}
}
