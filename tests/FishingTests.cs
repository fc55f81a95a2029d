/*
 * Checks fishing: a seeded catch that adds item 0 and sets switch 420, how Fish picks among
 * uncaught slots, and where a splash starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FishingTests : Harness
{
	static Interpreter Story => Global<Interpreter>.Instance;

	[Fact]
	public void CatchingAFishAddsItToTheInventoryAndMarksItsSlot()
	{
		Random.InitState(1);
		// Five pulls, each a 1.5 s press, a release and a 0.6 s pause.
		var pulls = Enumerable.Repeat(new[] { "down 0 0", "wait 1.5", "up", "wait 0.6" }, 5).SelectMany(c => c);
		Play("Fishing", new[] { "wait 1.5", "ui Choice2", "wait 3.5" }.Concat(pulls).Append("wait 3").ToArray());
		Assert.Contains("[screen] You obtained Item 1!", Output);
		Assert.Equal(1, Global<PlayerState>.Instance.GetItem(0));
		Assert.Equal(1, Story.GetSwitch(420));
		Assert.NotEqual(0, Story.GetVariable(480));
	}

	[Fact]
	public void NextItemPicksAnUncaughtSlotAndHasMoreItemsEndsWhenAllAreCaught()
	{
		var fish = new GameObject("Fish").AddComponent<Fish>();
		fish.items = new[] { 4, 5, 6 };
		Story.SetSwitch(421, 1);
		Random.InitState(1);
		fish.NextItem();
		// With switch 421 set and seed 1, NextItem stores 2 in variable 480.
		Assert.Equal(2, Story.GetVariable(480));
		Assert.True(fish.HasMoreItems());
		Story.SetSwitch(420, 1);
		Story.SetSwitch(422, 1);
		// Once 420 to 422 are all set, HasMoreItems is false and NextItem leaves 480 at 2.
		fish.NextItem();
		Assert.Equal(2, Story.GetVariable(480));
		Assert.False(fish.HasMoreItems());
	}

	[Fact]
	public void ASplashStartsAtTheNearestSurfaceNode()
	{
		Play("Fishing", "wait 0.1");
		Object.FindObjectOfType<Water>().Splash(3.13f, 1f);
		// A splash at x 3.13 starts from the node at 3.2.
		Assert.Equal(3.2f, GameObject.Find("WaterSplash(Clone)").transform.position.x, 3);
	}
}
