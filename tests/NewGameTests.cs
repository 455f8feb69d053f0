using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	static AudioSource Sound(string clip)
	{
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
}
