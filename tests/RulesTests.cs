/*
 * Unit checks of the story rules: the condition and operation evaluator, self switches,
 * interpreter state and the held item, option parameters, save games, item counts and heirs, the
 * translation table, and how an event picks its page. Each test sets up the global Interpreter or
 * PlayerState directly rather than playing a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests : Harness
{
	Interpreter interpreter => Global<Interpreter>.Instance;

	[Fact]
	public void EvaluatorReadsConditionsAndRunsOperations()
	{
		interpreter.SetSwitch(10, 1);
		interpreter.SetVariable(3, 5);
		// An empty condition string holds, && joins conditions, and an unset switch reads as
		// false.
		Assert.True(Evaluator.EvalConditions(""));
		Assert.True(Evaluator.EvalConditions("S[10] && V[3] >= 5"));
		Assert.False(Evaluator.EvalConditions("S[10] && V[3] != 5"));
		Assert.False(Evaluator.EvalCondition("S[11]"));
		Assert.True(Evaluator.EvalCondition("V[3]<6"));

		// Worked through: V[3] is 5, so += 2 makes 7; V[4] copies that 7, and -= 1 leaves 6.
		Evaluator.EvalOperation("V[3]+=2");
		Evaluator.EvalOperation("V[4] = V[3]");
		Evaluator.EvalOperation("V[4]-=1");
		Assert.Equal(7, interpreter.GetVariable(3));
		Assert.Equal(6, interpreter.GetVariable(4));
	}

	[Fact]
	public void SelfSwitchesBelongToTheirEvent()
	{
		// The second argument is the event id. Event 1's _[0] is self switch A on the current map,
		// while event 2 still reads 0.
		Evaluator.EvalOperation("_[0]=1", 1);
		Assert.Equal(1, Evaluator.EvalMember("_[0]", 1));
		Assert.Equal(0, Evaluator.EvalMember("_[0]", 2));
		Assert.Equal(1, interpreter.GetSelfSwitch(1, interpreter.MapId, InterpreterEvent.SELF_SWITCH_ID.A));
	}

	[Fact]
	public void StateChangesAreRaisedAndTheHeldItemIsKept()
	{
		var seen = new List<Interpreter.STATE>();
		Interpreter.StateChanged += (s, e) => seen.Add(interpreter.State);
		Assert.False(interpreter.Idling);
		interpreter.State = Interpreter.STATE.EVENT;
		// Assigning the same state again raises no second change, so the recorded list holds EVENT
		// only once.
		interpreter.State = Interpreter.STATE.EVENT;
		Assert.True(interpreter.Idling);
		interpreter.State = Interpreter.STATE.NONE;
		Assert.Equal(new[] { Interpreter.STATE.EVENT, Interpreter.STATE.NONE }, seen);

		Assert.Equal(-1, interpreter.GetItem());
		interpreter.SetItem(4);
		Assert.Equal(4, interpreter.GetItem());
		interpreter.UnsetItem();
		Assert.Equal(-1, interpreter.GetItem());
	}

	[Fact]
	public void ParamsFillDefaultsAndConvert()
	{
		// Explicit values beat the defaults, so autoclose keeps its int 0, which reads back as 0f.
		// Position comes from the defaults, an absent key reads as false, and null explicit values
		// leave only the defaults.
		var options = Params.Default(Params.Put("keep", true, "autoclose", 0), new object[] { "autoclose", -1f, "position", Vector2.one });
		Assert.True(options.Get<bool>("keep"));
		Assert.Equal(0f, options.Get<float>("autoclose"));
		Assert.Equal(Vector2.one, options.Get<Vector2>("position"));
		Assert.False(options.Get<bool>("tutorial"));
		Assert.Equal(-1f, Params.Default(null, new object[] { "autoclose", -1f }).Get<float>("autoclose"));
	}

	[Fact]
	public void ASaveGameComesBackFromPlayerPrefs()
	{
		interpreter.SetSwitch(420, 1);
		interpreter.SetItem(3);
		Global<PlayerState>.Instance.SetItem(3, 2);
		SaveGame.Save("slot1");
		Assert.True(PlayerPrefs.HasKey("slot1"));

		// Live state is cleared before loading, so the asserted values can only come from the
		// saved slot.
		interpreter.SetData(null);
		Global<PlayerState>.Instance.Reset();
		var save = SaveGame.Load("slot1");
		Assert.Equal(1, save.map_data.switches[420]);
		Assert.Equal(3, save.map_data.item);
		Assert.Equal(2, save.player_data.items[3]);
		SaveGame.Delete("slot1");
		Assert.False(SaveGame.Exists("slot1"));
	}

	[Fact]
	public void PlayerStateHidesRecoversItemsAndNamesHeirs()
	{
		var state = Global<PlayerState>.Instance;
		state.SetItem(5, 5);
		// Hidden items are subtracted from the owned count, 5 − 2 = 3, until RecoverItems restores
		// them.
		state.SetItemHidden(5, 2);
		Assert.Equal(3, state.GetItem(5));
		state.RecoverItems();
		Assert.Equal(5, state.GetItem(5));

		interpreter.SetItem(5);
		// Dropping the held item's count to 0 also empties the interpreter's hand.
		state.SetItem(5, 0);
		Assert.Equal(-1, interpreter.GetItem());

		Assert.Equal("Stephen I", state.ActualName);
		for (int i = 0; i < 7; i++) state.die();
		Assert.Equal("Philip II", state.ActualName);
		Assert.Equal(7, state.PrincesUnlocked);
	}

	[Fact]
	public void TranslationsByKeyAndByIndex()
	{
		var table = new GameObject("talker").AddComponent<TranslationManager>();
		// The table is tab-separated: a header row, then one row per key. StringByIndex counts
		// data rows from 0, and the empty Spanish cell for bye falls back to the English text.
		table.Table = new TextAsset("key\ten\tes\nhello\tHello\tHola\nbye\tBye\t\n");
		Assert.Equal("Hello", table["hello"]);
		Assert.Equal("Bye", table.StringByIndex[1]);
		Assert.True(table.ContainsKey("bye"));
		Assert.False(table.ContainsKey("nothing"));
		PlayerPrefs.SetString("Language", "es");
		Assert.Equal("Hola", table.String["hello"]);
		Assert.Equal("Bye", table["bye"]);
	}

	[Fact]
	public void AnEventRunsItsLastHoldingPageOrTheHeldItemsPage()
	{
		var character = new GameObject("character").AddComponent<XMLInterpreter>();
		character.id = 7;
		// The first page has no condition, the second needs S[5] and the third needs item 3 in
		// hand; each run shows the last page that holds. The item page also takes the held item
		// away.
		character.Script = new TextAsset("<event><page><eval op=\"V[1]=1\"/></page><page if=\"S[5]\"><eval op=\"V[1]=2\"/><eval op=\"_[1]=1\"/></page>" +
			"<page item=\"3\"><eval op=\"V[1]=3\"/></page></event>");
		character.StartCoroutine(character.StartEvent());
		Engine.Run(0.1f);
		Assert.Equal(1, interpreter.GetVariable(1));
		Assert.Equal(Interpreter.STATE.NONE, interpreter.State);

		interpreter.SetSwitch(5, 1);
		character.StartCoroutine(character.StartEvent());
		Engine.Run(0.1f);
		Assert.Equal(2, interpreter.GetVariable(1));
		Assert.Equal(1, Evaluator.EvalMember("_[1]", 7));

		interpreter.SetItem(3);
		Assert.True(character.CheckItemInHand());
		character.StartCoroutine(character.StartEvent());
		Engine.Run(0.1f);
		Assert.Equal(3, interpreter.GetVariable(1));
		Assert.Equal(-1, interpreter.GetItem());
	}
}
