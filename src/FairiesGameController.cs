/*
 * Runs a timed fairy minigame. After a tutorial, every idea is started, and the player cycles the
 * selection with horizontal input and triggers it with Submit until the timer reaches zero. The
 * states collected by all ideas are then scored, shown as stats and reported to analytics. The
 * pass or fail dialog either restarts the round from the tutorial or teleports back to Fairies.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TranslationManager))]
public class FairiesGameController : SingletonBehaviour<FairiesGameController>, ITranslatable{
	public SoundEffect Sound;

	public float GameTimeLength;
	public FairiesIdeas[] Ideas;
	private int SelectedIndex;
	public float ScoreToPass = 0.8f;

	public bool Started { get; set; }
	public float ActualTime { get; set; }

	void Start ()
	{
		Started = false;
		SelectedIndex = 0;
		Ideas[SelectedIndex].Selected = true;
		// -1 marks the timer as not started yet; Timing sets it to GameTimeLength.
		ActualTime = -1;
		StartCoroutine(StartEnigma());
	}

	IEnumerator StartEnigma()
	{
		yield return StartCoroutine(GetComponent<TutorialController>().StartTutorial());
		StartCoroutine(Timing());
	}

	IEnumerator Timing()
	{
		if (AnalyticsManager.Instance != null)
			AnalyticsManager.Instance.StartLevel("LBR", "fairy", "5");
			
		Debug.Log("Start!!!");
		
		Started = true;
		foreach(var idea in Ideas)
		{
			idea.Run();
		}
		ActualTime = GameTimeLength;
		// Counts down one frame at a time by Time.deltaTime, so the last frame can take ActualTime
		// below zero before it is reset to 0.
		while (ActualTime > 0)
		{
			yield return 0;
			ActualTime -= Time.deltaTime;
		}
		foreach(var idea in Ideas)
		{
			idea.Stop();
		}
		ActualTime = 0;
		yield return new WaitForSeconds(3f);
		// Started stays true through the three-second pause and is cleared here, which stops
		// Update from reading input.
		Started = false;
		yield return StartCoroutine(FinishMessages());
		Debug.Log("FINE!!!");
	}

	IEnumerator FinishMessages()
	{
		var allStates = Ideas.SelectMany(e => e.States).ToList();
		var result = new Result(allStates);
		// Groups states by runtime type and keys each Result by the type's short name, such as
		// SleepState.
		var resultByType=allStates.GroupBy(e =>e.GetType()).ToDictionary(e =>e.First().GetType().Name, e => new Result(e.ToList()));
		
		if (result.TotalCount == result.ScoreCount)
			Achievements.GiveAchievement("stylist");

		// A state type that never occurred yields an empty Result whose counts are all zero.
		var sleep = resultByType.ContainsKey("SleepState")?resultByType["SleepState"]:new Result();
		var bad = resultByType.ContainsKey("BadState")?resultByType["BadState"]:new Result();
		var good = resultByType.ContainsKey("GoodState")?resultByType["GoodState"]:new Result();
		
		// Example: a ScoreCount of 17 over a TotalCount of 20 gives 0.85, shown as 85 and passing
		// the default ScoreToPass of 0.8.
		float finalScore = (float)result.ScoreCount/result.TotalCount;
		int formattedFinalScore = (int)(finalScore*100);
		// A negative total shows as 0 in the text; the analytics calls below still receive the
		// unclamped value.
		formattedFinalScore = formattedFinalScore>0?formattedFinalScore:0;

		var text = string.Format(this.Translation("stats"), 
			good.HandledCount, 
			bad.HandledCount, bad.TotalCount,
			sleep.HandledCount, sleep.TotalCount,
			formattedFinalScore);
		yield return StartCoroutine(MessageFacade.Instance.SetInfoBox(text, Params.Put("tutorial", true)));
		if (finalScore >= ScoreToPass)
		{	
			if (AnalyticsManager.Instance != null)
				AnalyticsManager.Instance.CompleteLevel("LBR", "fairy", "5", (int)(finalScore*100));

			yield return StartCoroutine(Success());
		}
		else
		{
			if (AnalyticsManager.Instance != null)
				AnalyticsManager.Instance.FailLevel("LBR", "fairy", "5", (int)(finalScore*100));

			yield return StartCoroutine(Failure());
		}
			
	}

	IEnumerator Success()
	{
		yield return StartCoroutine(MessageFacade.Instance.SetInfoBox(this.Translation("finishOk"), Params.Put("tutorial", true, "keep", true, "autoclose", 0f)));
		var choices = new Dictionary<string, bool>
		{
			{ this.Translation("keep"), false },
			{ this.Translation("retry"), false }
		};
		yield return StartCoroutine(MessageFacade.Instance.SetChoice(choices));
		if (choices[this.Translation("retry")])
		{
			// Retry starts a fresh round from the tutorial without waiting for it, and this
			// coroutine then ends.
			StartCoroutine(StartEnigma());
		}
		else
		{
			Global<Interpreter>.Instance.SetSwitch(540, 1);
			yield return StartCoroutine(Global<Globals>.Instance.Teleport("Fairies"));
		}
	}

	IEnumerator Failure()
	{
		yield return StartCoroutine(MessageFacade.Instance.SetInfoBox(this.Translation("finishKo"), Params.Put("tutorial", true, "keep", true, "autoclose", 0f)));
		var choices = new Dictionary<string, bool>
		{
			{ this.Translation("yes"), false },
			{ this.Translation("no"), false }
		};
		yield return StartCoroutine(MessageFacade.Instance.SetChoice(choices));
		if (choices[this.Translation("yes")])
		{
			StartCoroutine(StartEnigma());
		}
		else
		{
			yield return StartCoroutine(Global<Globals>.Instance.Teleport("Fairies"));
		}
	}

	void Update()
	{
		if (Started)
		{
			if(IControl.GetAxisRawDown("Horizontal") > 0)
			{
				Ideas[SelectedIndex].Selected = false;
				// The old idea is deselected before the index moves, so only one idea is marked
				// selected.
				SelectedIndex = Utilities.MathMod(SelectedIndex+1, Ideas.Length);
				Ideas[SelectedIndex].Selected = true;
				PlaySound();
			}

			if(IControl.GetAxisRawDown("Horizontal") < 0)
			{
				Ideas[SelectedIndex].Selected = false;
				SelectedIndex = Utilities.MathMod(SelectedIndex-1, Ideas.Length);
				Ideas[SelectedIndex].Selected = true;
				PlaySound();
			}

			if(IControl.GetButtonDown("Submit"))
			{
				Ideas[SelectedIndex].Trigger();
			}
		}
	}

	void PlaySound()
	{
		// Copies the shared melody pitch into Sound before playing it.
		Sound.Pitch = UIButtonSoundWithMelody.CurrentPitch;
		GlobalBehaviour<MusicManager>.Instance.PlaySound(Sound.Clip,
			Params.Put("volume", Sound.Volume,"pitch",Sound.Pitch));
	}

	T ITranslatable.GetComponent<T>()
	{
		return base.GetComponent<T>();
	}

	public class Result
	{
		public Result()
		{
		}

		public Result(List<FairiesIdeas.IState> list)
		{
			// TotalCount counts states, ScoreCount sums their Score values, and HandledCount
			// counts states whose output is Taken.
			TotalCount = list.Count;
			ScoreCount = list.Sum(e=>e.Score);
			HandledCount = list.Count(e => e.OutputState == FairiesIdeas.Output.Taken);
		}

		public int TotalCount { get; private set; }

		public int ScoreCount{ get; private set; }

		public int HandledCount {get;private set;}
	}
}
