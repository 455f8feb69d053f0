/*
 * Plays the old menu from the LoadScene scene, where the MenuScene object slides left to show the
 * build and trophy menus. A finished vehicle drives its level, and the cup trophy is built from
 * dragged pieces. Helpers start the scene, run command lines that must each succeed, and read the
 * menu offset and the trophy icons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OldMenuTests
{
	static Player Start(bool cupUnlocked = false)
	{
		Player player = Play.Start("LoadScene");
		// Play.Start has already pointed the save at a fresh file, so the cup unlock goes into
		// this test's own save before the first frame runs.
		if (cupUnlocked) PlayerPrefs.SetString("trophy_Cup", "1");
		player.Do("wait 1");
		return player;
	}

	static void Do(Player player, params string[] lines)
	{
		foreach (string line in lines) Assert.True(player.Do(line), line);
	}

	/// <summary>
	/// The offset is 0 for the main menu, -50 for the build menu and -100 for the trophy menu, as
	/// the tests below assert.
	/// </summary>
	static float MenuX() { return GameObject.Find("MenuScene").transform.position.x; }

	static int[] TrophyIcons() { return Object.FindObjectsOfType<TrophyButtonController>().Select(b => b.iconSprite.spriteId).ToArray(); }

	[Fact]
	public void MainMenuTapsSlideToTheBuildAndTrophyMenus()
	{
		Player player = Start();
		Do(player, "tap Play", "wait 1");
		Assert.Equal(-50f, MenuX(), 3);
		Do(player, "tap MenuScene/BuildMenu/Home", "wait 1", "tap Trophy", "wait 1");
		Assert.Equal(-100f, MenuX(), 3);
		Assert.Null(GameObject.Find("Vehicle(Clone)"));
	}

	[Fact]
	public void FinishedVehicleDrivesTheLevelToTheGoalAndItsTrophy()
	{
		Player player = Start();
		// Dragging left across the part row scrolls it to x -27, and dragging back undoes that
		// before the part buttons are tapped.
		Do(player, "tap Play", "wait 1", "drag 700,64 300,64");
		Assert.Equal(-27f, GameObject.Find("MenuScene/BuildMenu/PartButtons/Row").transform.position.x, 3);
		Do(player, "drag 300,64 700,64", "tap PartButton(Clone)", "wait 1", "tap MenuScene/BuildMenu/RemoveBrick", "wait 1");
		Assert.Null(GameObject.Find("CarBottom(Clone)"));
		foreach (string part in new[] { "CarBottom", "Wheels", "Chopper", "Flag" })
			Do(player, "tap PartButton(Clone)", "wait 1", "drag " + part + "(Clone) Vehicle(Clone)", "wait 1");
		GameObject vehicle = LevelSceneController.Instance.vehicleGameObject;
		Assert.Equal("Level", vehicle.transform.parent.name);
		Do(player, "wait 1.5", "tap ActionButton2");
		Assert.True(vehicle.rigidbody.velocity.x > 0f);
		Do(player, "trigger Goal(Clone) Vehicle(Clone)", "wait 1.5");
		Assert.Equal(-39f, GameObject.Find("ActionButtons").transform.localPosition.y, 3);
		Assert.True(GameObject.Find("present").GetComponent<AudioSource>().isPlaying);
		Do(player, "wait 3");
		Assert.True(vehicle == null);
		Assert.Equal(-100f, MenuX(), 3);
		// After the cup is won the first trophy button shows sprite 1, while the second stays at
		// 0.
		Assert.Equal(new[] { 1, 0 }, TrophyIcons());
		Do(player, "quit");
		// Restarting with keepSave reuses the same save file, so the same icons show the trophy
		// was saved.
		Do(Play.Start("LoadScene", true), "wait 1", "tap Trophy", "wait 1");
		Assert.Equal(new[] { 1, 0 }, TrophyIcons());
	}

	[Fact]
	public void RemoveBrickRightAfterTheLastPartTakesItOffAgain()
	{
		Player player = Start();
		Do(player, "tap Play", "wait 1");
		foreach (string part in new[] { "CarBottom", "Wheels", "Chopper" })
			Do(player, "tap PartButton(Clone)", "wait 1", "drag " + part + "(Clone) Vehicle(Clone)", "wait 1");
		// RemoveBrick is tapped with no wait after the flag drag, before the finished vehicle
		// leaves for the level.
		Do(player, "tap PartButton(Clone)", "wait 1", "drag Flag(Clone) Vehicle(Clone)", "tap MenuScene/BuildMenu/RemoveBrick", "wait 1");
		Assert.Null(GameObject.Find("Flag(Clone)"));
		Do(player, "tap PartButton(Clone)", "wait 1", "drag Flag(Clone) Vehicle(Clone)", "wait 1");
		Assert.Equal("Level", LevelSceneController.Instance.vehicleGameObject.transform.parent.name);
	}

	// Opens the trophy menu with the cup unlocked and builds the cup there.
	static Player BuildCup()
	{
		Player player = Start(true);
		Do(player, "tap Trophy", "wait 1", "tap TrophyButton(Clone)", "wait 2.5", "drag CupBase CupBase(Clone)", "wait 0.1", "drag CupTop CupTop(Clone)", "wait 0.5");
		return player;
	}

	[Fact]
	public void BuiltTrophyPlaysConfettiAndGoesBack()
	{
		Player player = BuildCup();
		ParticleEmitter confetti = GameObject.Find("Confetti").GetComponent<ParticleEmitter>();
		Assert.True(confetti.emit);
		Do(player, "wait 5.5");
		Assert.Equal(0f, MenuX(), 3);
		Assert.False(confetti.emit);
	}

	[Fact]
	public void MenuLeftBeforeTheBuiltTrophyGoesBackStaysOpen()
	{
		Player player = BuildCup();
		// Going on to the build menu before the built cup returns to the main menu keeps the build
		// menu open five seconds later.
		Do(player, "tap MenuScene/TrophyMenu/Home", "wait 1", "tap Play", "wait 5");
		Assert.Equal(-50f, MenuX(), 3);
	}

	[Fact]
	public void SettingsHomeReturnsAndResetReloads()
	{
		Player player = Start(true);
		Do(player, "tap Settings", "wait 1");
		// The fade reads 0 once its object is gone with the scene. Settings dims it to 0.4 and
		// Home clears it. Reset darkens it past 0.9 within 0.45 s, and then the scene reloads so
		// that MenuScene is a new object.
		Assert.Equal(0.4f, iTween.cameraFadeAlpha, 3);
		Do(player, "tap SettingsMenu/Home", "wait 1");
		Assert.Equal(0f, iTween.cameraFadeAlpha, 3);
		GameObject menu = GameObject.Find("MenuScene");
		Do(player, "tap Settings", "wait 1", "tap Reset", "wait 0.45");
		Assert.True(iTween.cameraFadeAlpha > 0.9f);
		Do(player, "wait 1");
		Assert.True(menu == null && GameObject.Find("MenuScene") != null);
	}
}
