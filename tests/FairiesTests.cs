/*
 * Plays a seeded fairies run and checks the idea states directly. The run clicks under every fairy
 * showing an idea above 1 until a score is printed. Through using static, BadState, SleepState and
 * GoodState need no prefix. The bare name Output still means the harness text, because base-class
 * members win over static imports, so FairiesIdeas.Output is written in full.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static FairiesIdeas;

public class FairiesTests : Harness
{
	[Fact]
	public void ARunThatTakesEveryBadAndSleepyIdeaPassesAndKeeps()
	{
		// Seeding Random makes the same ideas appear on every run.
		Random.InitState(5);
		Play("FairiesMinigame", "wait 2", "ui Choice2", "wait 1", "axis Horizontal -1", "axis Horizontal 0");
		var fairies = new[] { "Fairy1", "Fairy2", "Fairy3" };
		Assert.True(GameObject.Find("Fairy3").transform.GetChild(0).GetComponent<Renderer>().enabled);
		var seen = new HashSet<int>();
		int ideasAtEnd = -1;
		// The loop stops at the first "Score:" or after 2400 steps of 0.05 s, that is 120 s.
		for (int frame = 0; frame < 2400 && !Output.Contains("Score:"); frame++)
		{
			// The idea count is taken on the first step where ActualTime reads 0 and compared at
			// the end.
			if (ideasAtEnd < 0 && FairiesGameController.Instance.ActualTime == 0) ideasAtEnd = IdeaCount(fairies);
			foreach (var name in fairies)
			{
				var fairy = GameObject.Find(name);
				int idea = fairy.GetComponent<FairiesIdeas>().ActualAnimation;
				seen.Add(idea);
				// Ideas above 1 are clicked just under the fairy and idea 1 never is, which is why
				// the output reports no good idea taken.
				if (idea > 1) Host.Run("click " + fairy.transform.position.x + " -1.5");
			}
			Host.Run("wait 0.05");
		}
		Assert.Superset(new HashSet<int> { 1, 2, 3, 4 }, seen);
		// No idea comes once the time has run out.
		Assert.Equal(ideasAtEnd, IdeaCount(fairies));
		Assert.Contains("Good ideas taken: 0.", Output);
		Assert.Contains("Score: 100.", Output);
		Assert.Contains("Achievement: stylist", Output);
		Host.Run("wait 1");
		Host.Run("press Submit");
		Host.Run("wait 1");
		Host.Run("ui Choice1");
		Host.Run("wait 3");
		Assert.Equal(1, Global<Interpreter>.Instance.GetSwitch(540));
		Assert.Contains("[scene] Fairies\n", Output.Replace("\r", ""));
	}

	static int IdeaCount(string[] fairies)
	{
		int count = 0;
		// Sums the live States of all three fairies.
		foreach (var name in fairies) count += GameObject.Find(name).GetComponent<FairiesIdeas>().States.Count;
		return count;
	}

	[Fact]
	public void TakingScoresBadAndSleepyIdeasAndTimingOutScoresGoodOnes()
	{
		IState bad = new BadState(1f), sleepy = new SleepState(1f), good = new GoodState(1f), missedGood = new GoodState(1f), missedBad = new BadState(1f, true);
		bad.Handle(); sleepy.Handle(); good.Handle();
		Engine.Run(2f);
		// Taken bad and sleepy ideas score 1, and a taken good idea scores -1. Left for 2 s past
		// their 1 s, the good one scores 1 and the bad one built with true scores -1.
		Assert.Equal(new[] { 1, 1, -1, 1, -1 }, new[] { bad.Score, sleepy.Score, good.Score, missedGood.Score, missedBad.Score });
	}

	[Fact]
	public void AnIdeaExitsOnce()
	{
		IState taken = new BadState(1f), missed = new SleepState(1f);
		var exits = new List<FairiesIdeas.Output>();
		taken.OnExit += exits.Add;
		missed.OnExit += exits.Add;
		taken.Handle();
		// The second Handle adds no exit. The missed idea times out during Run, and its later
		// Handle adds nothing either.
		taken.Handle();
		Engine.Run(2f);
		missed.Handle();
		Assert.Equal(new[] { FairiesIdeas.Output.Taken, FairiesIdeas.Output.Timeout }, exits);
	}
}
