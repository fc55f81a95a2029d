/*
 * Runs one fairy in a timed mini-game. After a random wait it picks a random state (bad, good,
 * sleeping or fake-good), shows that state's animation number through the Animator's "state"
 * integer, and adds the state to States. Each state arms its own timeout. A click or Trigger calls
 * Handle, which cancels that timeout and marks the state Taken, while expiry marks it Timeout.
 * Either exit raises OnExit, and the handler plays a sound on Taken, resets the animation, and
 * schedules the next wait while running. Run must come first, because it creates the States list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairiesIdeas : MonoBehaviour {
	public enum Output
	{
		None = 0,
		Taken,
		Timeout
	}	
	
	private const int GOOD_STATE = 1;
	private const int SLEEP_STATE = 2;
	private const int BAD_STATE = 3;
	private const int FAKE_GOOD_STATE = 4;

	public delegate void OnExitHandler ( Output state );

	public interface IState
	{
		event OnExitHandler OnExit;
		int Score {get;}
		Output OutputState{get;}
		int Animation {get;}
		void Handle();
		void TimeOut();
	}

	public class State : IState {
		public event OnExitHandler OnExit;
		/// <summary>
		/// Plain states score 0; the active states override this.
		/// </summary>
		public virtual int Score {get {return 0;}}
		public Output OutputState {get; private set;}
		public int Animation {get; protected set;}

		/// <summary>
		/// Only the first Handle counts: once OutputState has left None, later calls do nothing.
		/// </summary>
		public virtual void Handle() {
			if (OutputState == Output.None)
			{
				OutputState = Output.Taken;
				if (OnExit != null) OnExit(OutputState);
			}
		}

		public virtual void TimeOut () {
			OutputState = Output.Timeout;
			if (OnExit != null) OnExit(OutputState);
		}
	}

	public class ActiveState : State {
		protected IEnumerator TimeoutCallback;
		public ActiveState(float time) {
			// Kept so that Handle can cancel the pending timeout when the state is taken in time.
			TimeoutCallback = Globals.SetTimeOut(() => TimeOut(), time);
		}

		public  override int Score
		{
			// For bad, fake-good and sleeping states, taking one scores 1; any other output,
			// including a timeout or no exit yet, scores -1.
			get { return OutputState == Output.Taken ? 1 : -1; }
		}

		public override void Handle () {
			Globals.CancelTimeOut(TimeoutCallback);
			base.Handle ();
		}
	}

	public class BadState : ActiveState {
		public BadState(float time, bool isFakeGood = false) :base(time) {
			Animation = isFakeGood ? FAKE_GOOD_STATE : BAD_STATE;
		}
	}

	public class GoodState : ActiveState {
		public GoodState(float time) : base(time) {
			Animation = GOOD_STATE;
		}

		public override int Score
		{
			// Reversed for good states: taking one scores -1, and any other output scores 1.
			get { return OutputState == Output.Taken ? -1 : 1; }
		}
	}

	public class SleepState : ActiveState {
		public SleepState(float time) : base(time) {
			Animation = SLEEP_STATE;
		}
	}

	public bool Selected;
	public AudioClip Sound;
	private bool Running;
	private IEnumerator WaitCallback;
	public float MaxWaitTime = 3.0f;
	public float MinWaitTime = 0.5f;
	public float IdeaLastingPercent = 0.8f;
	public float VariancePercent = 1.0f;

	public List<IState> States {get; private set;}

	private Renderer cursor;

	Animator animator;

	public int ActualAnimation
	{
		get { return animator.GetInteger("state"); }
		set { animator.SetInteger("state", value); }
	}

	public IState ActualState {get; set;}

	void Start()
	{
		cursor = transform.GetChild(0).GetComponent<Renderer>();
		animator = GetComponent<Animator>();
	}


	void SetState(IState state) {
		// Unsubscribes from the previous state before switching, so a late exit from that state no
		// longer reaches HandleOnExitState.
		OnDestroy();
		ActualState = state;
		ActualAnimation = ActualState.Animation;
		States.Add(state);
		ActualState.OnExit += HandleOnExitState;
	}

	void OnDestroy()
	{
		if (ActualState != null)
			ActualState.OnExit -= HandleOnExitState;
	}

	#region public methods

	public void Run() {
		States = new List<IState>();
		Running = true;
		WaitAndChangeState();
	}

	public void Stop() {
		Running = false;
		Globals.CancelTimeOut(WaitCallback);
	}

	#endregion

	void HandleOnExitState (Output state)
	{
		if (state == Output.Taken) {
			GlobalBehaviour<MusicManager>.Instance.PlaySound(Sound);
			ActualAnimation = -1;
		}
		else
		{
			ActualAnimation = 0;
		}
		ActualAnimation = state == Output.Taken ? -1 : 0;		
		// After Stop, an exit still updates the animation but schedules no new state.
		if (Running)
			WaitAndChangeState();
	}

	void Update () {
		if (SingletonBehaviour<FairiesGameController>.Instance.Started)
		{
			// With keyboard control, only the selected fairy shows its cursor child. Before the
			// game starts, every cursor is hidden.
			if (IControl.KeyboardEnabled)
				cursor.enabled = Selected;
		}
		else
		{
			cursor.enabled = false;
		}
	}


	public void Trigger() {
		if (ActualState != null) {
			ActualState.Handle();
		}
	}

	void WaitAndChangeState ()
	{
		var waitingTime = ExtractRandomWait();
		WaitCallback = Globals.SetTimeOut(() => {
			// The state's lifetime is a fresh random wait scaled by IdeaLastingPercent; for
			// example, a 2 s draw with 0.8 lasts 1.6 s.
			var stateTime = ExtractRandomWait() * IdeaLastingPercent;
			RandomizeState(stateTime);
		}, waitingTime);
	}

	void RandomizeState (float stateTime)
	{
		var randomPercent = UnityEngine.Random.value*100;
		// Bands of the 0..100 roll: below 31 is bad, 31 to 62 is good, 62 to 93 is sleep, and the
		// remaining 7 is a bad state shown with the fake-good animation.
		if (randomPercent < 31)
		{
			SetState(new BadState(stateTime));
		} 
		else if (randomPercent < 62)
		{
			SetState(new GoodState(stateTime));
		} 
		else if (randomPercent < 93)
		{
			SetState(new SleepState(stateTime));
		}
		else
		{
			SetState(new BadState(stateTime, true));
		}
	}

	/// <summary>
	/// The base wait shrinks linearly from MaxWaitTime to MinWaitTime as the time left runs out,
	/// then a random extra of up to VariancePercent is added.
	/// </summary>
	float ExtractRandomWait ()
	{
		var totalTime = SingletonBehaviour<FairiesGameController>.Instance.GameTimeLength;
		var actualTime = SingletonBehaviour<FairiesGameController>.Instance.ActualTime;

		// With the defaults and actualTime at half of totalTime, the base is 0.5 + 2.5 * 0.5 =
		// 1.75 s, and with VariancePercent 1 the result falls between 1.75 and 3.5 s.
		float result =	MinWaitTime + (MaxWaitTime - MinWaitTime) * ( actualTime / totalTime); 
		result *= 100.0f;
		return UnityEngine.Random.Range(result,
		                                result * (1.0f + VariancePercent))*0.01f;
	}
	
	void OnMouseDown()
	{
		// Clicks act only when mouse control is enabled.
		if (IControl.MouseEnabled) Trigger();
	}
}
