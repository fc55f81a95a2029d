/*
 * Plays the Cooking scene and also drives its controller directly. The tests cover a timed
 * flawless run, which input each state accepts, what each wrong one costs, what happens when a
 * step or a wait times out, and how a wrong move treats queued advice. G is the controller type,
 * and game reads its singleton once the scene has started.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using G = SprigganGameController;

public class CookingTests : Harness
{
	// The advice on show is a static of the game (it outlives scenes); each test starts with none, as a fresh player.
	public CookingTests() => typeof(AdviceList).GetNestedType("Message", BindingFlags.NonPublic).GetProperty("Current").SetValue(null, null);

	G game => SingletonBehaviour<G>.Instance;
	T Button<T>(string name) => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void AFlawlessRunServesTheStewAndGoesToTheSpriggans()
	{
		// The string is split on ';' into single commands. The waits between MixButton presses set
		// how long each mix lasts, and the asserts need no "Wrong signal" and the master_chef
		// achievement.
		Play("Cooking", ("wait 2;ui Choice2;wait 6;ui Fish;wait 1;ui FireButton;wait 1;ui MixButton;wait 10.2;ui MixButton;" +
			"wait 1;ui FireButton;wait 1;ui Carrot;wait 1;ui Potato;wait 1;ui MixButton;wait 7.2;ui MixButton;wait 7.5;ui Herb;" +
			"wait 1;ui MixButton;wait 3.2;ui MixButton;wait 1;ui Fish;wait 3.5;ui FireButton;wait 8.5;ui MixButton;wait 2;ui MixButton;" +
			"wait 8;ui Choice1;wait 3").Split(';'));
		Assert.DoesNotContain("Wrong signal", Output);
		Assert.Contains("Achievement: master_chef", Output);
		Assert.Equal(1, Global<Interpreter>.Instance.GetSwitch(606));
		Assert.Contains("[scene] Spriggans", Output);
	}

	[Fact]
	public void EachStateTakesItsInputAndCostsAPointForAnyOther()
	{
		Play("Cooking", "wait 2", "ui Choice2", "wait 1");
		var fish = Button<CookingIngredientElement>("Fish");
		var mix = Button<CookingMix>("MixButton");
		var fire = Button<CookingFire>("FireButton");
		// A fresh state is installed and one signal is sent. The result is true only when the
		// controller replaced that exact state object.
		bool Moves(G.StateType type, object want, CookingBehaviour who, G.Inputs input, object payload)
		{
			var state = game.State = G.BuildState(5, type, want);
			game.SendSignal(new G.InputSignal(who, input, payload));
			return game.State != state;
		}
		Assert.False(Moves(G.StateType.WAIT, null, fire, G.Inputs.FireOn, 0));
		Assert.Equal(-1, game.Score);
		Assert.False(Moves(G.StateType.INGREDIENT, Ingredients.Carrot, fish, G.Inputs.Ingredient, Ingredients.Fish));
		Assert.True(Moves(G.StateType.INGREDIENT, Ingredients.Fish, fish, G.Inputs.Ingredient, Ingredients.Fish));
		Assert.False(Moves(G.StateType.MIXSTART, null, fire, G.Inputs.FireOn, 0));
		Assert.False(Moves(G.StateType.FIRE, null, mix, G.Inputs.MixStart, 0));
		Assert.True(Moves(G.StateType.FIRE, null, fire, G.Inputs.FireOn, 0));
		// The score falls by one on each rejected input above: -1, -2, then -3 and -4. The two
		// accepted inputs leave it unchanged.
		Assert.Equal(-4, game.Score);
		// A MixStart during MIXEND neither moves the state nor costs a point.
		Assert.False(Moves(G.StateType.MIXEND, 10, mix, G.Inputs.MixStart, 0));
		Assert.True(Moves(G.StateType.MIXEND, -1, mix, G.Inputs.MixEnd, 4));
		Assert.Equal(-4, game.Score);
		// Both MixEnd signals move the state on. A payload of 4 against -1 cost nothing, but 9
		// against 10 costs one point, giving -5.
		Assert.True(Moves(G.StateType.MIXEND, 10, mix, G.Inputs.MixEnd, 9));
		Assert.Equal(-5, game.Score);
	}

	[Fact]
	public void AMissedStepCostsAPointAndSaysSoButAWaitDoesNot()
	{
		Play("Cooking", "wait 2", "ui Choice2", "wait 1");
		AdviceList.Instance.Reset();
		// A wait timing out costs nothing and queues no advice.
		new G.StateWaiting(game, 5).TimedOut();
		Assert.Equal(0, game.Score);
		Assert.False(AdviceList.Instance.WaitForComplete);
		foreach (var type in new[] { G.StateType.FIRE, G.StateType.MIXSTART, G.StateType.MIXEND, G.StateType.INGREDIENT })
		{
			AdviceList.Instance.Reset();
			// Each of the four step states costs one point when it times out and leaves advice
			// waiting, which brings the score to -4.
			G.BuildState(5, type, 0).TimedOut();
			Assert.True(AdviceList.Instance.WaitForComplete);
		}
		Assert.Equal(-4, game.Score);
		// The queued advice shows "Too slow!" within the 3 s.
		Host.Run("wait 3");
		Assert.Contains("[screen] Too slow!", Output);
	}

	[Fact]
	public void AWrongMoveCutsOffTheChatterAndDropsWhatIsQueuedOfIt()
	{
		// The commands stop where "Mmm, it smells good already." is the last text on screen.
		Play("Cooking", "wait 2", "ui Choice2", "wait 6", "ui Fish", "wait 1", "ui FireButton", "wait 1", "ui MixButton", "wait 3.7");
		Assert.EndsWith("[screen] Mmm, it smells good already.", Output.Trim());
		AdviceList.Instance.TimeOut();
		// Wrong hides the message at once. The "Too slow!" queued by TimeOut still shows later,
		// but nothing containing "granny" is printed.
		AdviceList.Instance.Wrong();
		Assert.False(MessageFacade.Instance.Message.activeSelf);
		Host.Run("wait 4");
		Assert.Contains("[screen] Too slow!", Output);
		Assert.DoesNotContain("granny", Output);
	}
}
