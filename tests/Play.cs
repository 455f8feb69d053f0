using System.IO;
using UnityEngine;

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
}
