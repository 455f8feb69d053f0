using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Play.RemoveSave]

// Starts the game as the host does, with a save file of the test's own.
public static class Play
{
	public static Player Start(string scene, bool keepSave = false)
	{
		if (!keepSave) PlayerPrefs.FilePath = Path.GetTempFileName();
		Debug.isDebugBuild = false;
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(scene);
		return new Player();
	}

	// Boots the new game to its main menu and clicks that button there.
	public static Player FromMainMenu(string button)
	{
		Player player = Start("Load");
		player.Do("wait 5");
		player.Do("click " + button);
		player.Do("wait 2");
		return player;
	}

	// Clicks the selector item showing that entry (the items share one name).
	public static void Select(string id)
	{
		Object.FindObjectsOfType<UISelectorItemController>().First(i => i.Data.ID == id).SendMessage("OnClick");
	}

	// Removes the test's save file when the test ends.
	[System.AttributeUsage(System.AttributeTargets.Assembly)]
	public class RemoveSaveAttribute : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void After(MethodInfo methodUnderTest) { File.Delete(PlayerPrefs.FilePath); }
	}
}
