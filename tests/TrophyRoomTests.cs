/*
 * Drives the trophy room from the main menu. One test picks an unlocked trophy, drags its two
 * parts onto their silhouettes and taps to finish. The other checks that a locked trophy opens no
 * builder and that Home leads back to the main panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrophyRoomTests
{
	[Fact]
	public void PickedTrophyIsBuiltByDraggingItsPartsAndReturnsToTheList()
	{
		Player player = Play.FromMainMenu("Trophy");
		// The three selector items are expected in this order: two unlocked, then one locked.
		Assert.Equal(new[] { true, true, false }, Object.FindObjectsOfType<UISelectorItemController>().Select(i => i.Data.IsUnlocked));
		player.Do("click TrophyItem(Clone)");
		player.Do("wait 1");
		TrophyController trophy = TrophyBuilderController.Instance.GetTrophyController();
		for (int i = 1; i <= 2; i++)
		{
			player.Do("drag Trophy_1_Part" + i + " Silhouette/Trophy_1_Part" + i + "(Clone)");
			player.Do("wait 0.5");
		}
		player.Do("wait 1.5");
		Assert.True(trophy.Parts.All(p => p.IsAttached));
		Assert.Null(Player.Find("Silhouette/Trophy_1_Part1(Clone)"));
		player.Do("tap 480,320");
		player.Do("wait 2");
		// Unity's equality treats the destroyed controller as null, and afterwards every item's
		// collider is enabled again.
		Assert.True(trophy == null);
		Assert.Equal(3, Object.FindObjectsOfType<UISelectorItemController>().Count(i => i.collider.enabled));
	}

	[Fact]
	public void LockedTrophyCannotBePickedAndHomeReturnsToTheMainPanel()
	{
		Player player = Play.FromMainMenu("Trophy");
		Play.Select("Trophy_3");
		player.Do("wait 1");
		Assert.Null(TrophyBuilderController.Instance.GetTrophyController());
		player.Do("click TrophyPanel/Home");
		player.Do("wait 2");
		Assert.Equal(UIMainPanelController.Instance, UIManager.Instance.CurrentPanel);
	}
}
