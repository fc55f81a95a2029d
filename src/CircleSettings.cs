/*
 * Runs the rotating-circles puzzle: it checks whether all child circles are aligned, plays a
 * rejection or a victory sequence, and handles the back button and a one-time tutorial. The
 * enigmaFinished flag doubles as an input lock: the tutorial, exit and victory coroutines set it,
 * so Update, CallRoutine and CheckSolution ignore input while they play, and the tutorial clears
 * it again at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TranslationManager))]
public class CircleSettings : SingletonBehaviour<CircleSettings>, ITranslatable
{
	public int LayerCount = 5;
	public int SlicesCount = 16;
	public int VictorySwitch = 370;
	public float TripTime = 9f;

	public string PerfectAchievement;
	public bool suggestionUsed { set; get; }

	private Circle[] circleCache;
	private int[] solutionCache;

	private bool enigmaFinished;
	public bool IsEnigmaFinished {
		get { return enigmaFinished; }
	}
	private GameObject _wish;

	private GameObject Wish {
		get {
			// Cached lookup of the scene object named wish; Unity's null check repeats the Find if
			// that object was destroyed.
			return _wish ? _wish : _wish = GameObject.Find("wish");
		}
	}

	void Start ()
	{
		Wish.GetComponentInChildren<ParticleSystemRenderer> ().sortingOrder = 0;
		Wish.GetComponentInChildren<ParticleSystemRenderer> ().sortingLayerName = "Character";
		// Circles are cached once here; CheckSolution and FinishEnigma iterate this array, and the
		// first child circle starts selected.
		circleCache = GetComponentsInChildren<Circle> ();
		circleCache [0].selected = true;
		// A LayerCount of zero falls back to the number of child circles.
		if (LayerCount == 0)
			LayerCount = GetComponentsInChildren<Circle> ().Length;

		// Switch 930 at zero means the tutorial offer has not run yet; setting it to 1 first keeps
		// it from appearing again.
		if (Global<Interpreter>.Instance.GetSwitch(930) == 0)
		{
			Global<Interpreter>.Instance.SetSwitch(930, 1);
			StartCoroutine(Tutorial(1f));
		}
	}

	public void CallRoutine(string coroutine)
	{
		if (enigmaFinished)
			return;
		
		// Starts a coroutine by method name, so the string must match an IEnumerator method on
		// this behaviour.
		StartCoroutine (coroutine);
	}

	void Update ()
	{
		if (enigmaFinished)
			return;

		if (IControl.GetButtonDown ("Submit")) 
		{
			CheckSolution();
		} 
		else if (IControl.GetButtonDown ("Cancel")) 
		{
			StartCoroutine(GoBack());
		}
	}

	public void CheckSolution()
	{
		if (enigmaFinished)
			return;
		bool victory = true;
		foreach(var circle in circleCache)
		{
			// Solved only when every ring sits within 0.01 degrees of a local z angle of zero,
			// measured across the 0..360 seam, so a ring resting at 359.995 counts as solved.
			float diff = Mathf.Abs(Mathf.DeltaAngle(circle.transform.localEulerAngles.z, 0));
			victory = victory && (diff < 0.01f);
		}



		if(victory)
		{
			StartCoroutine(FinishEnigma());
		}
		else
		{
			Wish.GetComponentInChildren<Animator>().Play("Nope");
			GlobalBehaviour<MusicManager>.Instance.PlaySound("boing_wish");
		}
	}

	private IEnumerator Tutorial(float waitBefore = 0)
	{
		// Locks input for the whole tutorial, so puzzle controls don't act behind the message
		// boxes.
		OverlappingLayer.Instance.Disabled = true;
		enigmaFinished = true;

		if (waitBefore > 0)
			yield return new WaitForSeconds(waitBefore);
		yield return Box("tutorial1", true);
		// Both answers start false; the outcome of the choice coroutine is read back from this
		// dictionary.
		var result = new Dictionary<string, bool>();
		result[this.Translation("yes")] = false;
		result[this.Translation("no")] = false;

		yield return StartCoroutine(MessageFacade.Instance.SetChoice(result));
		if (result[this.Translation("yes")])
			yield return StartCoroutine(StartTutorialText());

		enigmaFinished = false;
		OverlappingLayer.Instance.Disabled = false;
	}

	private IEnumerator StartTutorialText()
	{
		OverlappingLayer.Instance.Disabled = true;
		enigmaFinished = true;

		yield return StartCoroutine(TutorialText());

		enigmaFinished = false;
		OverlappingLayer.Instance.Disabled = false;
	}

	private IEnumerator TutorialText()
	{
		yield return Box(TutorialController.TranslationByPlatform(this.Translation(), "tutorial2"));
		yield return Box(TutorialController.TranslationByPlatform(this.Translation(), "tutorial3"));
		yield return Box(TutorialController.TranslationByPlatform(this.Translation(), "tutorial4"));
	}

	private Coroutine Box(string key, bool keep = false)
	{
		// Kept boxes pass autoclose 0, and all other boxes pass MessageFacade.WAIT_FOR_KEYS.
		return StartCoroutine(MessageFacade.Instance.SetInfoBox(this.Translation(key), 
				Params.Put("tutorial", true, "keep", keep, "autoclose", keep ? 0f : MessageFacade.WAIT_FOR_KEYS)));
	}

	private IEnumerator GoBack()
	{
		OverlappingLayer.Instance.Disabled = true;
		// Input is locked before the fade, so a second Cancel can't start another exit.
		enigmaFinished = true;
		yield return StartCoroutine(Cover.Instance.FadeIn(1, true));
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		yield return Global<Globals>.Instance.InstantTeleport("Middle");
	}

	private IEnumerator FinishEnigma()
	{
		// The perfect achievement is given only when suggestionUsed was never set.
		if (!suggestionUsed)
		{
			Achievements.GiveAchievement(PerfectAchievement);
		}
		OverlappingLayer.Instance.Disabled = true;
		enigmaFinished = true;
		foreach(var circle in circleCache)
		{
			circle.selected = false;
		}
		GameObject wish = GameObject.Find("wish");
		// The wish travels wish_path linearly over TripTime seconds. The wait below has the same
		// length, so the Win animation plays on arrival.
		iTween.MoveTo(wish, iTween.Hash("path", iTweenPath.GetPath("wish_path"), "time", TripTime, "easetype", "linear"));
		yield return new WaitForSeconds(TripTime);
		Wish.GetComponentInChildren<Animator>().Play("Win");
		var whiteFade = GameObject.Find("white_fade");
		yield return StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(whiteFade, Color.white, 1f, true));
		yield return StartCoroutine(Cover.Instance.FadeIn(1, Color.white, true));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(Cover.Instance.FadeTo(0.5f, Color.black));
		// VictorySwitch is raised only after the fades, right before leaving for Mushroom.
		Global<Interpreter>.Instance.SetSwitch(VictorySwitch, 1);
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		yield return Global<Globals>.Instance.InstantTeleport("Mushroom");
	}

	T ITranslatable.GetComponent<T>()
	{
		return base.GetComponent<T>();
	}
}
