/*
 * Drives the Middle scene through scripted clicks, key presses and axis values, then checks the
 * player, the story interpreter and the logged output. Story and Player are looked up on each
 * access, so they follow whichever scene is current.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests : Harness
{
	static Interpreter Story => Global<Interpreter>.Instance;
	static PlayerController Player => GameObject.Find("Player").GetComponent<PlayerController>();

	[Fact]
	public void ClickingACharacterWalksThereAndRunsItsEvent()
	{
		// Clicking at (-5, 2) sends the player to the character, who stops at (-3.5, 1.2) facing
		// left; the three Submit presses page through the dialogue until the interpreter is back
		// in NONE.
		Play("Middle", "wait 1", "click -5 2", "wait 4", "press Submit", "wait 0.5", "press Submit", "wait 0.5", "press Submit", "wait 0.5");

		Assert.Equal(1, Story.GetSwitch(101));
		Assert.Equal(Interpreter.STATE.NONE, Story.State);
		Assert.Equal(new Vector2(-3.5f, 1.2f), (Vector2)Player.transform.position);
		Assert.True(Player.FacingLeft);
		Assert.Contains("[screen] Good day, young prince.", Output);
		Assert.Contains("[screen] I will look for it.", Output);
		// The event's icon now floats over the flower it asked for.
		Assert.Equal(new Vector2(6f, -4.2f), (Vector2)GameObject.Find("Icons").transform.position);
	}

	[Fact]
	public void AHeldItemRunsTheCharactersItemPage()
	{
		// Clicking at (6, -4.5) reaches the flower and Submit takes it, so the flower is hidden
		// and item 0 can be chosen from the menu.
		Play("Middle", "wait 1", "click 6 -4.5", "wait 4", "press Submit", "wait 1", "ui OpenItems", "wait 0.5");
		// The menu opens where the camera looks; the first owned item is there.
		var menu = Camera.main.transform.position;
		// Invariant formatting never writes a comma as the decimal separator, whatever the current
		// culture.
		Host.Run(FormattableString.Invariant($"click {menu.x} {menu.y}"));
		Host.Run("wait 0.5");
		Assert.Equal(0, Story.GetItem());
		Assert.Equal("item0", GameObject.Find("ItemInHand").GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(GameObject.Find("Flower").GetComponent<Renderer>().enabled);

		Host.Run("click -5 2");
		Host.Run("wait 1");
		Host.Run("press Submit");
		Host.Run("wait 1");
		Assert.Contains("[screen] My flower! Thank you!", Output);
		Assert.Equal(1, Story.GetSwitch(102));
		// The item page uses up the held item: nothing is left in hand and the owned count of item
		// 0 drops to 0.
		Assert.Equal(-1, Story.GetItem());
		Assert.Equal(0, Global<PlayerState>.Instance.GetItem(0));
	}

	// Forced movement, then idling, then the keyboard, then a mouse path, else none.
	[Fact]
	public void PlayerStateFollowsItsPriority()
	{
		Play("Middle", "wait 1");
		var player = Player;
		// Forced movement wins even while the story is in an event and the horizontal axis is
		// held.
		player.ForcedMovement = true;
		Story.State = Interpreter.STATE.EVENT;
		Host.Run("axis Horizontal 1");
		Assert.Equal(PlayerController.StateMachine.ForcedMovement, player.State);

		player.ForcedMovement = false;
		Engine.Frame();
		Assert.Equal(PlayerController.StateMachine.Idling, player.State);

		Story.State = Interpreter.STATE.NONE;
		Engine.Frame();
		Assert.Equal(PlayerController.StateMachine.KeyboardControl, player.State);

		Host.Run("axis Horizontal 0");
		// Releasing the axis drops straight to None, since no path is set; a destination then
		// gives MouseControl on the next frame.
		Assert.Equal(PlayerController.StateMachine.None, player.State);
		player.agent.SetDestination(new Vector2(5, -4));
		Engine.Frame();
		Assert.Equal(PlayerController.StateMachine.MouseControl, player.State);
	}

	[Fact]
	public void KeyboardInputDropsAMousePath()
	{
		Play("Middle", "wait 1", "click 5 -4", "wait 0.2");
		Assert.True(Player.agent.hasPath);
		Host.Run("axis Vertical 1");
		Assert.Equal(PlayerController.StateMachine.KeyboardControl, Player.State);
		Assert.False(Player.agent.hasPath);

		// A character's event dropped by the keyboard does not start on a later scripted arrival.
		Host.Run("axis Vertical 0");
		Host.Run("click -5 2");
		Host.Run("wait 0.2");
		Host.Run("axis Horizontal 1");
		Host.Run("axis Horizontal 0");
		// The scripted MoveTo comes after the keyboard interruption, so the click's pending event
		// must not start.
		Player.StartCoroutine(Player.MoveTo(new Vector3(0, -2, 0)));
		Host.Run("wait 4");
		Assert.Equal(Interpreter.STATE.NONE, Story.State);
		Assert.DoesNotContain("[screen] Good day, young prince.", Output);
	}
}
