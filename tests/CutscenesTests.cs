/*
 * Scripts cutscenes in the Middle scene, then checks what the global Interpreter (Story) and
 * PlayerState (Heir) hold afterwards. One test covers a game over passing to an heir, with a save
 * to Slot1 and a reload of FirstMap. The other covers a barrier shattered at a fixed spot, with
 * item losses that last across reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutscenesTests : Harness
{
	static Interpreter Story => Global<Interpreter>.Instance;
	static PlayerState Heir => Global<PlayerState>.Instance;

	/// <summary>
	/// Unlike Play, this runs commands on the scene that is already running.
	/// </summary>
	static void Run(params string[] commands)
	{
		foreach (var command in commands) Host.Run(command);
	}

	// A fall in the well, with the storage room passed (switch 371): its switches and counter reset; the given flower comes back.
	[Fact]
	public void GameOverPassesToTheHeirAndStartsAgain()
	{
		Play("Middle", "wait 1", "click 6 -4.5", "wait 4", "press Submit", "wait 1", "ui OpenItems", "wait 0.5", "press Submit", "wait 0.5", "click -5 2", "wait 1", "press Submit", "wait 1");
		// With a current slot set, the game over writes to Slot1, which is loaded back below.
		SaveGame.Current = "Slot1";
		Story.SetSwitch(371, 1);
		Story.SetSwitch(406, 1);
		Story.SetVariable(701, 2);
		Run("click -6 -4.5", "wait 5", "press Submit", "wait 1", "press Submit", "wait 25");

		Assert.Contains("[screen] Game over", Output);
		Assert.Equal("Philip I", Heir.ActualName);
		Assert.Equal(0, Story.GetSwitch(406));
		// Variable 701 was set to 2 before the fall and reads 3 afterwards.
		Assert.Equal(3, Story.GetVariable(701));
		Assert.Contains("Achievement: hate", Output);
		Assert.Equal(1, Heir.GetItem(0));
		Assert.Equal(0, Heir.GetItemHidden(0));
		var saved = SaveGame.Load("Slot1");
		Assert.Equal(1, saved.player_data.dieCount);
		Assert.Equal(1, saved.player_data.items[0]);
		Assert.Equal("FirstMap", SceneManager.GetActiveScene().name);
	}

	// After the second ring the guide shatters the west barrier where it stands; the lost items are then for good.
	[Fact]
	public void OpenPathShattersTheLatestBarrierForGood()
	{
		Play("Middle", "wait 1");
		Story.SetSwitch(361, 1);
		Story.SetSwitch(371, 1);
		Story.SetSwitch(460, 1);
		Heir.SetItem(1, 3);
		Heir.SetItemHidden(1, 2);
		// Reloading Middle rebuilds it with the three switches set, and RoviTritoni is then
		// absent.
		SceneManager.LoadScene("Middle");
		Run("wait 1");
		Assert.Null(GameObject.Find("RoviTritoni"));

		Run("click 0 0.5", "wait 6", "press Submit", "wait 4");
		// The explosion is spawned at (-8.7, 2.5) whatever the click position.
		Assert.Equal(new Vector3(-8.7f, 2.5f), GameObject.Find("Explode(Clone)").transform.position);
		Run("wait 8");
		Assert.Equal(1, Story.GetSwitch(462));
		Assert.False(GameObject.Find("RoviFate").GetComponent<Renderer>().enabled);
		Assert.Equal(0, Heir.GetItemHidden(1));
		// Item 1 had 3 with 2 hidden; the hidden 2 are gone, leaving 3 - 2 = 1.
		Assert.Equal(1, Heir.GetItem(1));

		// A second reload checks that the outcome holds, with switch 462 set: RoviFate is gone and
		// RoviSpriggan appears.
		SceneManager.LoadScene("Middle");
		Run("wait 1");
		Assert.Null(GameObject.Find("RoviFate"));
		Assert.NotNull(GameObject.Find("RoviSpriggan"));
	}
}
