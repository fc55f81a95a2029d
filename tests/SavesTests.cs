/*
 * Exercises save slots end to end: a new game is saved to the account and read back on another
 * device, remote slots are merged into PlayerPrefs, and the Load screen shows slot previews.
 * Remote builds the records the sync reads: a sync date and one slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SavesTests : Harness
{
	static string Preview(string slot) => GameObject.Find(slot).GetComponent<Image>().sprite.name;

	[Fact]
	public void ANewGameIsSavedInItsSlotAndLoadedBack()
	{
		// Choosing the empty Slot2 starts a new game in FirstMap. The switch and item set here
		// must survive the save and the reload.
		Play("Load", "wait 11", "ui Slot2", "wait 3");
		Assert.Equal("FirstMap", SceneManager.GetActiveScene().name);
		Global<Interpreter>.Instance.SetSwitch(462, 1);
		Global<PlayerState>.Instance.SetItem(3, 2);
		SaveSyncManager.Save();
		Assert.Contains("[playfab] saved", Output);

		Play("Load", "wait 1");
		Assert.Equal("Preview2", Preview("Slot2"));
		Host.Run("ui Slot2"); Host.Run("wait 1"); Host.Run("ui Play"); Host.Run("wait 3");
		// Splitting on a phrase yields one more piece than it has occurrences, so this asserts the
		// text appeared exactly once.
		Assert.Equal(1, Output.Split("A small team made this game").Length - 1);
		Assert.Equal("FirstMap", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Global<Interpreter>.Instance.GetSwitch(462));
		Assert.Equal(2, Global<PlayerState>.Instance.GetItem(3));

		// A second device of the same account, entered through the title, gets the slot; a delete on the first reaches it too.
		string second = Path.Combine(Path.GetDirectoryName(prefs), "second.txt");
		Host.Start("Intro", second); Host.Run("ui Play"); Host.Run("wait 3");
		Assert.Equal("Preview2", Preview("Slot2"));
		Play("Load", "wait 1", "ui Slot2", "wait 1", "ui Delete", "ui Yes", "wait 1");
		Host.Start("Intro", second); Host.Run("ui Play"); Host.Run("wait 3");
		Assert.Equal("NoImage", Preview("Slot2"));
	}

	static Dictionary<string, UserDataRecord> Remote(DateTime date, string slot) => new Dictionary<string, UserDataRecord>
	{
		["SaveSyncDate"] = new UserDataRecord { Value = date.ToBinaryString() },
		["Slot1"] = new UserDataRecord { Value = slot },
	};

	[Fact]
	public void RemoteSlotsWinWhenNewerOrOfAnotherIdentity()
	{
		var sync = new GameObject("sync").AddComponent<SaveSyncManager>();
		sync.StoredStrings = new[] { "Slot1" };
		var now = new DateTime(2020, 1, 1);
		sync.SaveSyncDate = now;
		sync.SaveSyncIdentity = "A";
		PlayerPrefs.SetString("Slot1", "local");

		// With the same identity and date, the local slot stays. A date one minute later
		// overwrites it, and another identity overwrites it even at the same date and becomes the
		// stored identity.
		sync.ReloadSavesFromRemote("A", Remote(now, "same"));
		Assert.Equal("local", PlayerPrefs.GetString("Slot1"));
		sync.ReloadSavesFromRemote("A", Remote(now.AddMinutes(1), "newer"));
		Assert.Equal("newer", PlayerPrefs.GetString("Slot1"));
		sync.ReloadSavesFromRemote("B", Remote(now, "other"));
		Assert.Equal("other", PlayerPrefs.GetString("Slot1"));
		Assert.Equal("B", sync.SaveSyncIdentity);
	}

	[Fact]
	public void ASlotShowsItsFurthestMilestoneAndACorruptSlotIsDeleted()
	{
		Global<Interpreter>.Instance.SetSwitch(371, 1);
		Global<Interpreter>.Instance.SetSwitch(644, 1);
		SaveGame.Save("Slot1");
		Global<Interpreter>.Instance.SetSwitch(644, 0);
		SaveGame.Save("Slot2");
		PlayerPrefs.SetString("Slot3", "not a save");
		PlayerPrefs.Save();

		Play("Load", "wait 1");
		// Slot1 holds both switches and Slot2 only switch 371, so each preview follows the
		// furthest one set. Slot3 cannot be read, so it shows no image and its key is removed.
		Assert.Equal("Preview4", Preview("Slot1"));
		Assert.Equal("Preview1", Preview("Slot2"));
		Assert.Equal("NoImage", Preview("Slot3"));
		Assert.False(PlayerPrefs.HasKey("Slot3"));
	}
}
