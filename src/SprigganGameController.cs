/*
 * Runs the cooking puzzle. Start sets an idle state and launches a coroutine that plays an
 * optional tutorial, then pulls the first state from AdviceList. SendSignal hands input to the
 * current state, which calls back Correct or Wrong. Correct, TimeOut and a skipping Wrong call
 * ExtractAdvice to advance. When AdviceList returns null, EnigmaEnd grades Score and offers to go
 * on or retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TranslationManager))]
public partial class SprigganGameController : SingletonBehaviour<SprigganGameController>, ITranslatable
{
	public GameObject FireButton;
	public GameObject MixButton;
	public GameObject[] Ingredients;
	/// <summary>
	/// Replaced by each ExtractAdvice call; state objects call back into this controller.
	/// </summary>
	public SprigganState State;

    private static void LOG(object o) {
        Debug.Log(o);
    }

	public int Score { get; set; }

	void Start()
	{
		State = new StateIdle(this);
		StartCoroutine(StartEnigma());
    }

    IEnumerator StartEnigma()
    {
        yield return StartCoroutine(StartTutorial());

        if (AnalyticsManager.Instance)
            AnalyticsManager.Instance.StartLevel("LBR", "spriggans", "4");

        ExtractAdvice();
        // The default selection is set one frame after the first state is pulled.
        yield return 0;
        EventSystemDefaultSelection.Evaluate(FireButton);
    }

    /// <summary>
    /// Boxes with keep set pass autoclose 0; all others pass WAIT_FOR_KEYS.
    /// </summary>
    Coroutine Box(string key, bool keep = false, Vector2 position = new Vector2())
    {
        return StartCoroutine(MessageFacade.Instance.SetInfoBox(this.Translation(key), Params.Put(new object[]{"tutorial", true, "keep", keep, "autoclose", keep?0f:MessageFacade.WAIT_FOR_KEYS, "position", position})));
    }

    IEnumerator StartTutorial()
	{
		yield return new WaitForSeconds(1);
		yield return Box("tutorial1", true);

		// Both answers start false and only the yes entry is read back after SetChoice, so only a
		// true there runs the tutorial.
		Dictionary<string, bool> choices = new Dictionary<string, bool>{{this.Translation("yes"), false}, {this.Translation("no"), false}};
		yield return StartCoroutine(MessageFacade.Instance.SetChoice(choices));

		if (choices[this.Translation("yes")])
		{
			yield return Box("tutorial2");
			yield return Box("tutorial3");

			// Highlighting turns off the button's Button component, so the highlighted control
			// can't be pressed while its box is shown.
			HighlightButton(FireButton, true);
			yield return Box("tutorial4");
			HighlightButton(FireButton, false);

			HighlightButton(MixButton, true);
			yield return Box("tutorial5", false, Vector2.down * 100);
			HighlightButton(MixButton, false);

			foreach(var o in Ingredients) HighlightButton(o, true);
			yield return Box("tutorial6", false, Vector2.up * 200);
			foreach(var o in Ingredients) HighlightButton(o, false);
		}

		yield return new WaitForSeconds(1);
	}

	public void SendSignal(InputSignal signal)
	{
        // State is never null here, because Start and ExtractAdvice put an idle state in place of
        // null.
        State.Handle(signal);
	}

	/// <summary>
	/// Deducts a point and notifies the sender. With skip set it also advances to the next state.
	/// </summary>
	public void Wrong(InputSignal signal, bool skip=false)
	{
		LOG("Wrong signal from");
		LOG(signal.sender);

        Score--;
        signal.sender.Wrong();

        AdviceList.Instance.Wrong();
        if (skip) ExtractAdvice();
	}

	/// <summary>
	/// A correct answer leaves Score unchanged.
	/// </summary>
	public void Correct(InputSignal signal)
	{
		LOG("Correct signal to");
		LOG(signal.sender);

        AdviceList.Instance.Correct();
        ExtractAdvice();
	}

	/// <summary>
	/// Run by the Invoke that StateActive schedules. The state whose countdown expired applies its
	/// penalty before the next one is pulled.
	/// </summary>
	public void TimeOut()
	{
		LOG("Timed Out state!");
		LOG(State);
        State.TimedOut();
        ExtractAdvice();
	}

    public void ExtractAdvice()
    {
        // A newly built active state has already started its own countdown.
        State = AdviceList.Instance.Next();
        if (State == null){
            // Null means the list is used up, so the puzzle ends.
            State = new StateIdle(this);
            StartCoroutine(EnigmaEnd());
        }
    }

    IEnumerator EnigmaEnd()
    {
        // Without this, a pending TimeOut would call ExtractAdvice and pull from the list reset on
        // the next line.
        CancelInvoke("TimeOut");
        AdviceList.Instance.Reset();
        yield return new WaitWhile(() => MessageFacade.Instance.MessageRunning);
        State = new StateIdle(this);
        yield return new WaitForSeconds(1);
        yield return new WaitWhile(() => MessageFacade.Instance.MessageRunning);

        // Score only ever drops from 0, so 0 means a flawless run. A flawless run also enters the
        // next branch, which then leaves the completion to this one.
        if(Score == 0)
        {
            if (AnalyticsManager.Instance)
                AnalyticsManager.Instance.CompleteLevel("LBR", "spriggans", "4", 2 - Score);
            Achievements.GiveAchievement("master_chef");
        }
        // Score 0 or -1 passes; -2 or lower fails. Score -1 reports completion with 3 here, and
        // Score 0 skips it because it was reported above.
        if (-Score < 2)
        {
            if (Score != 0 && AnalyticsManager.Instance)
                AnalyticsManager.Instance.CompleteLevel("LBR", "spriggans", "4", 2 - Score);
            yield return Box("finishOk", true);

            Dictionary<string, bool> choices = new Dictionary<string, bool>{{this.Translation("yes"), false}, {this.Translation("no"), false}};
            yield return StartCoroutine(MessageFacade.Instance.SetChoice(choices));

            if (choices[this.Translation("yes")])
            {
                Interpreter.Instance.SetSwitch(606, 1);
                yield return StartCoroutine(Globals.Instance.Teleport("Spriggans"));
			}
			else
			{
				// Declining to go on restarts the puzzle in place.
				ResetAndRetry();
			}
        }
        else
        {
            if (AnalyticsManager.Instance)
                AnalyticsManager.Instance.FailLevel("LBR", "spriggans", "4", 2 - Score);
            yield return Box("finishKo", true);

            Dictionary<string, bool> choices = new Dictionary<string, bool>{{this.Translation("yes"), false}, {this.Translation("no"), false}};
            yield return StartCoroutine(MessageFacade.Instance.SetChoice(choices));

            if (choices[this.Translation("yes")])
            {
                ResetAndRetry();
            }
            else
            {
                yield return StartCoroutine(Globals.Instance.Teleport("Spriggans"));
            }
        }
    }
    /// <summary>
    /// Expects a child named Cursor with an Image. Showing the cursor disables clicks on the
    /// button.
    /// </summary>
    static void HighlightButton(GameObject o, bool active)
    {
        o.GetComponent<Button>().enabled = !active;
        o.transform.FindChild("Cursor").GetComponent<Image>().enabled = active;
    }

    void ResetAndRetry()
    {
        if (AnalyticsManager.Instance)
            AnalyticsManager.Instance.StartLevel("LBR", "spriggans", "4");
        Score = 0;
        AdviceList.Instance.Reset();
        ExtractAdvice();

        // The default selection is set after a 0.1 second delay.
        Globals.SetTimeOut(() => {
            EventSystemDefaultSelection.Evaluate(FireButton);
        }, 0.1f);
    }

    /// <summary>
    /// Builds states for the singleton controller, and each active state starts its countdown at
    /// once. For MIXEND and INGREDIENT the payload must be a boxed int, and a null payload fails
    /// the cast. Other kinds ignore the payload. A kind not listed returns null.
    /// </summary>
    public static SprigganState BuildState(float time, StateType type, object payload=null)
    {
        switch(type)
        {
            case StateType.WAIT:      return new StateWaiting(SingletonBehaviour<SprigganGameController>.Instance, time);
            case StateType.FIRE:      return new StateFire(SingletonBehaviour<SprigganGameController>.Instance, time);
            case StateType.MIXSTART:  return new StateMixStart(SingletonBehaviour<SprigganGameController>.Instance, time);
            case StateType.MIXEND:    return new StateMixEnd(SingletonBehaviour<SprigganGameController>.Instance, time, (int)payload);
            case StateType.INGREDIENT:return new StateIngredient(SingletonBehaviour<SprigganGameController>.Instance, time, (int)payload);
        }
        return null;
    }

    /// <summary>
    /// The explicit interface member forwards to Unity's GetComponent.
    /// </summary>
    T ITranslatable.GetComponent<T>()
    {
        return base.GetComponent<T>();
    }
}
