/*
 * Checks that an unlock survives a restart of the Load scene, and that SaveDataString reads
 * missing, flagged or partial entries as the caller's default. The last test saves and reloads
 * under the save_test key, so it checks what was stored, not in-memory state.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void UnlocksAreStillUnlockedAfterARestart()
	{
		Player player = Play.Start("Load");
		player.Do("wait 5");
		int locked = ContentDataManager.Instance.NumberLockedParts();
		ContentDataManager.Instance.UnlockContent();
		string trophy = NewTrophyDataManager.Instance.UnlockTrophy().ID;
		player.Do("key Escape");
		Play.Start("Load", true).Do("wait 5");
		// Exactly one part must have been unlocked, and it stays unlocked after the restart.
		Assert.Equal(locked - 1, ContentDataManager.Instance.NumberLockedParts());
		Assert.True(NewTrophyDataManager.Instance.IsTrophyUnlocked(trophy));
	}

	[Fact]
	public void MissingCheatedOrBadSavesReadAsTheDefault()
	{
		PlayerPrefs.DeleteKey("save_test");
		Assert.Null(SaveDataString.Load("save_test"));
		PlayerPrefs.SetString("save_test", "#cheater#");
		Assert.Null(SaveDataString.Load("save_test"));
		PlayerPrefs.SetString("save_test", "a;true;x\n");
		SaveDataString saved = SaveDataString.Load("save_test");
		Assert.True(saved.GetBool("a", 0, false));
		Assert.False(saved.GetBool("b", 0, false));
		// Field 1 is x, which is not a number, and field 2 does not exist, so both read as the
		// default 7.
		Assert.Equal(7, saved.GetInt("a", 1, 7));
		Assert.Equal(7, saved.GetInt("a", 2, 7));
	}

	[Fact]
	public void TheFirstValueAddedForAnIdIsSaved()
	{
		SaveDataString data = new SaveDataString("save_test");
		data.Add("a", new[] { "true" });
		data.Add("a", new[] { "" });
		data.Save();
		Assert.True(SaveDataString.Load("save_test").GetBool("a", 0, false));
	}
}
