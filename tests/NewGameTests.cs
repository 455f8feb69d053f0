/*
 * Boots the new game from its Load scene and checks the main menu, the load screen, panel changes
 * and the settings buttons through Player commands and the state the engine records.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	static AudioSource Sound(string clip)
	{
		// Returns null when no source plays that clip, so the caller's isPlaying then fails with a
		// null reference.
		return Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.clip.name == clip);
	}

	[Fact]
	public void BootLandsOnTheMainPanelWithMenuMusic()
	{
		Player player = Play.Start("Load");
		player.Do("wait 5");
		Assert.Equal(UIMainPanelController.Instance, UIManager.Instance.CurrentPanel);
		Assert.True(Sound("MenuMusic").isPlaying);
		player.Do("key Escape");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void LoadScreenLightsCoinsWhileTheGameLoads()
	{
		Player player = Play.Start("Load");
		UISprite coin = Player.Find("coin0").GetComponent<UISprite>();
		player.Do("wait 5");
		Assert.True(coin.enabled);
	}

	[Fact]
	public void MainMenuButtonsChangePanelOneAtATime()
	{
		Player player = Play.Start("Load");
		player.Do("wait 5");
		player.Do("click Settings");
		// Trophy is clicked in the same frame as Settings, and the assertion shows that only the
		// first click changes the panel.
		player.Do("click Trophy");
		player.Do("wait 1");
		Assert.Equal(UISettingsPanelController.Instance, UIManager.Instance.CurrentPanel);
		Assert.Contains(FlurryAndroid.calls, c => c.EndsWith("Tap Settings Button"));
		player.Do("click Exit");
		player.Do("wait 2");
		Assert.Equal(UIMainPanelController.Instance, UIManager.Instance.CurrentPanel);
		Assert.True(Player.Find("Legacy").GetComponent<UIPopInTweenController>().IsOnScreen);
	}

	[Fact]
	public void SettingsButtonsOpenTermsLinksAndCheat()
	{
		Player player = Play.Start("Load");
		// Set after Play.Start, which clears the debug flag, so the setting holds for the run.
		Debug.isDebugBuild = true;
		player.Do("wait 5");
		player.Do("click Settings");
		player.Do("wait 1");
		player.Do("click TermsOfUse");
		Assert.True(Player.Find("Terms").GetComponent<UIPopInTweenController>().IsOnScreen);
		player.Do("click CloseTerms");
		Assert.False(Player.Find("Terms").GetComponent<UIPopInTweenController>().IsOnScreen);
		System.IO.StringWriter output = new System.IO.StringWriter();
		// Console output is captured only around the Privacy click to read the URL it opens, then
		// restored to standard output.
		System.Console.SetOut(output);
		player.Do("click Privacy");
		System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("OpenURL: http://company.example/go/7/privacy", output.ToString());
		player.Do("click Cheat");
		Assert.Equal(0, ContentDataManager.Instance.NumberLockedParts());
	}
}
