/*
 * Plays the legacy game, reached from the new game's Legacy button or its own Legacy scene, where
 * a Panels slider shows the main, build and trophy menus. Helpers pick items in the shown picker,
 * build the four-part vehicle and wait for its level, and check whether an object's AudioSource
 * plays. The tests cover the menu slide, adding and removing bricks, driving the level, the coin
 * row unlock, the goal and the trophy puzzle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LegacyGameTests
{
	/// <summary>
	/// The slider's x tells which menu is shown: 0 for the main menu, -2400 once a vehicle is
	/// built, -3600 for the trophy menu.
	/// </summary>
	static Vector3 Slider { get { return Player.Find("Panels").transform.localPosition; } }

	// Picks the element (or trophy) of that ID in the item picker shown.
	static void Pick(Player player, string id)
	{
		// OnClick goes straight to the element, and the half-second wait comes before the caller
		// drags the picked part's clone.
		Object.FindObjectsOfType<UIItemPickerElementController>().First(i => i.ItemID == id).SendMessage("OnClick");
		player.Do("wait 0.5");
	}

	// Builds the vehicle from the legacy main menu and waits until its level is driven.
	static GameObject Drive(Player player, string wheels = "Wheels")
	{
		player.Do("click Play");
		player.Do("wait 1.5");
		foreach (string part in new[] { "CarBottom", wheels, "Chopper", "Flag" })
		{
			Pick(player, part);
			// Each picked part is dragged as its clone onto the vehicle being built; after the
			// fourth part, the five-second wait covers the move into the level.
			player.Do("drag " + part + "(Clone) LegacyVehicle(Clone)");
			player.Do("wait 1");
		}
		player.Do("wait 5");
		return LegacyVehicleController.Instance.gameObject;
	}

	static bool Playing(string clip) { return Player.Find(clip).GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void LegacyButtonOpensTheLegacyMenuWhosePanelsSlide()
	{
		Player player = Play.Start("Load");
		player.Do("wait 5");
		player.Do("click Legacy");
		player.Do("wait 1.5");
		Assert.Equal(Vector3.zero, Slider);
		Assert.True(Player.Find("Play").collider.enabled);
		player.Do("click Trophies");
		player.Do("wait 0.5");
		// Half a second into the slide the slider lies between its ends; a second later it rests
		// at -3600, with the Play button moved down to y -700 and its collider off.
		Assert.InRange(Slider.x, -3599f, -1f);
		player.Do("wait 1");
		Assert.Equal(new Vector3(-3600, 0, 0), Slider);
		Assert.False(Player.Find("Play").collider.enabled);
		Assert.Equal(new Vector3(0, -700, 0), Player.Find("Play").transform.localPosition);
		player.Do("click TrophyMenu/Home");
		player.Do("wait 1.5");
		Assert.Equal(Vector3.zero, Slider);
		Assert.Equal(new Vector3(0, -100, 0), Player.Find("Play").transform.localPosition);
	}

	[Fact]
	public void BuildPanelBuildsTheVehicleFromFourElementsAndRemovesTheLastBrick()
	{
		Player player = Play.Start("Legacy");
		player.Do("wait 1");
		player.Do("click Play");
		player.Do("wait 1.5");
		UIItemPickerElementController truck = Object.FindObjectsOfType<UIItemPickerElementController>().First(i => i.ItemID == "TruckBottom");
		// The empty reward sprite marks TruckBottom as locked, and clicking it places no bottom.
		Assert.Equal("Sgui_pointreward_empty", truck.foreground.spriteName);
		truck.SendMessage("OnClick");
		Assert.Null(LegacyVehicleController.Instance.GetVehicleElement(VehicleElementType.Bottom));
		Pick(player, "CarBottom");
		// The help arrow shows while a picked part waits to be placed and is gone once the bottom
		// is dragged on.
		Assert.NotNull(Object.FindObjectOfType<HelpBuildArrowController>());
		player.Do("drag CarBottom(Clone) LegacyVehicle(Clone)");
		player.Do("wait 1");
		Assert.Null(Object.FindObjectOfType<HelpBuildArrowController>());
		Assert.Equal(Vector3.zero, Player.Find("CarBottom(Clone)").transform.localPosition);
		Pick(player, "Wheels");
		player.Do("drag Wheels(Clone) LegacyVehicle(Clone)");
		player.Do("wait 1");
		// RemoveBrick takes off the last part added, the wheels, after which the legs item is
		// offered in the picker.
		player.Do("click RemoveBrick");
		player.Do("wait 1");
		Assert.Null(LegacyVehicleController.Instance.GetVehicleElement(VehicleElementType.Wheels));
		Assert.Contains(Object.FindObjectsOfType<UIItemPickerElementController>(), i => i.ItemID == "Legs");
		foreach (string part in new[] { "Legs", "Chopper", "Flag" })
		{
			Pick(player, part);
			player.Do("drag " + part + "(Clone) LegacyVehicle(Clone)");
			player.Do("wait 1");
		}
		// Legs in place of wheels enable jumping on the finished vehicle.
		Assert.True(LegacyVehicleController.Instance.settings.IsJumpEnabled);
		player.Do("wait 5");
		Assert.Equal(new Vector3(-2400, 0, 0), Slider);
		Assert.Equal(LegacyVehicleController.Instance.gameObject, LevelSceneController.Instance.vehicleGameObject);
	}

	[Fact]
	public void LevelIsBuiltAndTheButtonsDriveTheVehicle()
	{
		Player player = Play.Start("Legacy");
		player.Do("wait 1");
		GameObject vehicle = Drive(player);
		Assert.Equal("Level", vehicle.transform.parent.name);
		// The level has one coin per 10 units of width, less one, rounded down, so a width of 100
		// gives 9 coins, each lying between y 3 and 27.
		Assert.Equal(Mathf.FloorToInt(LevelSceneController.Instance.LevelWidth / 10 - 1), Object.FindObjectsOfType<LegoCoinController>().Length);
		Assert.All(Object.FindObjectsOfType<LegoCoinController>(), c => Assert.InRange(c.transform.position.y, 3f, 27f));
		Assert.NotNull(Object.FindObjectOfType<GoalController>());
		Assert.Equal(new[] { -250f, -550f }, new[] { "Drive", "Jump" }.Select(b => Mathf.Round(Player.Find(b).transform.localPosition.y)));
		player.Do("press Drive");
		player.Do("wait 0.5");
		Assert.True(vehicle.rigidbody.velocity.x > 0f && Playing("drive"));
		player.Do("release Drive");
		player.Do("press Fly");
		player.Do("wait 0.5");
		Assert.True(vehicle.rigidbody.velocity.y > 0f && Playing("heli"));
		player.Do("release Fly");
		// Do returns false for a tap on ActionButton0 in this game, so the Action button is
		// clicked instead, which plays the sirene clip.
		Assert.False(player.Do("tap ActionButton0"));
		player.Do("click Action");
		Assert.True(Playing("sirene"));
		// The vehicle is set upside down at x 30; within 4.5 s it is back upright at y 4, and the
		// camera has followed it past x 10.
		vehicle.transform.position = new Vector3(30, 2, 0);
		vehicle.transform.rotation = Quaternion.Euler(0, 0, 180);
		player.Do("wait 4.5");
		Assert.True(Camera.main.transform.position.x > 10f);
		Assert.Equal(new Vector3(30, 4, 0), vehicle.transform.position);
		Assert.True(vehicle.transform.up.y > 0.99f);
	}

	[Fact]
	public void FullCoinRowUnlocksAnElementAndSavesIt()
	{
		Player player = Play.Start("Legacy");
		player.Do("wait 1");
		Collider vehicle = Drive(player).collider;
		LegoCoinController[] coins = Object.FindObjectsOfType<LegoCoinController>();
		// The same coin sent twice fills only the first slot of the row, so a coin counts once;
		// four more coins then fill the whole row and save TruckBottom as unlocked.
		coins[0].SendMessage("OnTriggerEnter", vehicle);
		coins[0].SendMessage("OnTriggerEnter", vehicle);
		UILegacyCoinController[] row = Object.FindObjectsOfType<UILegacyCoinController>();
		Assert.Equal(new[] { true, false }, row.Take(2).Select(c => c.full.enabled));
		for (int i = 1; i < 5; i++) coins[i].SendMessage("OnTriggerEnter", vehicle);
		Assert.All(row, c => Assert.True(c.full.enabled));
		Assert.Equal("1", PlayerPrefs.GetString("vehicle_element_TruckBottom"));
		// The vehicle is kinematic four seconds on and free again by eight, when the lock element
		// shows TruckBottom.
		player.Do("wait 4");
		Assert.True(vehicle.rigidbody.isKinematic);
		player.Do("wait 4");
		Assert.Equal("Sgui_TruckBottom", Player.Find("Sgui_lock_element").GetComponent<UISprite>().spriteName);
		Assert.False(vehicle.rigidbody.isKinematic);
	}

	[Fact]
	public void GoalOpensThePresentAndUnlocksATrophy()
	{
		Player player = Play.Start("Legacy");
		player.Do("wait 1");
		GameObject vehicle = Drive(player);
		GoalController goal = Object.FindObjectOfType<GoalController>();
		float presentY = goal.present.transform.localPosition.y;
		goal.SendMessage("OnTriggerEnter", vehicle.collider);
		// Reaching the goal turns off the Drive button at once. The present then rises and plays
		// its sound, the Cup trophy is saved, and the game ends on the trophy menu with the cup
		// built.
		Assert.False(Player.Find("Drive").collider.enabled);
		player.Do("wait 2");
		Assert.True(goal.present.transform.localPosition.y > presentY && Playing("present"));
		player.Do("wait 2.5");
		Assert.Equal("1", PlayerPrefs.GetString("trophy_Cup"));
		player.Do("wait 4");
		Assert.Equal(new Vector3(-3600, 0, 0), Slider);
		Assert.Null(LegacyVehicleController.Instance);
		Assert.NotNull(Player.Find("TrophyBuilder/Cup(Clone)"));
	}

	[Fact]
	public void TrophyPuzzleIsBuiltByDraggingItsPieces()
	{
		// The save file is set and the cup saved before Play.Start, and keepSave stops Start from
		// replacing that file.
		PlayerPrefs.FilePath = System.IO.Path.GetTempFileName();
		PlayerPrefs.SetString("trophy_Cup", "1");
		PlayerPrefs.Save();
		Player player = Play.Start("Legacy", true);
		player.Do("wait 1");
		player.Do("click Trophies");
		player.Do("wait 1.5");
		Assert.Equal(new[] { "Sgui_trophy_Cup", "Sgui_pointreward_empty" }, Object.FindObjectsOfType<UIItemPickerElementController>().Select(i => i.foreground.spriteName));
		Pick(player, "Cup");
		player.Do("wait 1.5");
		TrophyElementManager trophy = Object.FindObjectOfType<TrophyElementManager>();
		player.Do("drag CupBase CupBase(Clone)");
		player.Do("wait 1");
		Assert.True(trophy.IsElementPlaced(Player.Find("CupBase")));
		// An iTween component still on CupTop shows it is being animated after the base is placed.
		Assert.NotNull(Player.Find("CupTop").GetComponent<iTween>());
		// Dropping the top at screen point 100,600, away from its slot, leaves it unplaced.
		player.Do("drag CupTop 100,600");
		player.Do("wait 1");
		Assert.False(trophy.IsElementPlaced(Player.Find("CupTop")));
		player.Do("drag CupTop CupTop(Clone)");
		player.Do("wait 0.2");
		Assert.True(trophy.IsAllElementsPlaced() && Playing("yaaay"));
		Assert.Equal(2, Object.FindObjectsOfType<UIItemPickerElementController>().Length);
	}
}
