/*
 * Drives the player character from keyboard, mouse clicks and scripted moves through a
 * PolyNavAgent. Each frame the state is derived first, then clicks are handled, then the base
 * update runs, then the agent is stopped if keyboard or idle state holds. A click either targets a
 * CharacterMouseTrigger, whose event coroutine is held until OnDestinationReached, or walks toward
 * the pointer and keeps re-aiming while the button is held.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(PolyNavAgent))]
public class PlayerController : MapEvent {

    public GameObject SpriteObject;
    public delegate void OnPlayerChangeDestinationHandler(Vector2 position);
    /// <summary>
    /// Raised only from SetDestination, carrying the clicked world point rather than the path goal.
    /// </summary>
    public event OnPlayerChangeDestinationHandler OnPlayerChangeDestination;

    public enum StateMachine { 
        None,  
        ForcedMovement, 
        Idling, 
        KeyboardControl, 
        MouseControl
    }
    public StateMachine State { get; private set; }
    
    public Vector2 InputAxis {
        get {
			float horiz = IControl.GetAxis ("Horizontal");
			float vert = IControl.GetAxis ("Vertical");
			Vector2 axis = horiz * Vector2.right + Vector2.up * vert;
            // Normalizes only when longer than 1: input (1, 1) has squared length 2 and becomes
            // length 1, while (0.5, 0) is kept as is.
            return axis.sqrMagnitude > 1f ? axis.normalized : axis;
        }
    }

    #region MouseControl
    /// <summary>
    /// Set when a trigger is clicked and started once on arrival; a plain click or MoveTo clears it
    /// so an earlier trigger's event cannot fire later.
    /// </summary>
    System.Collections.IEnumerator onPlayerArrived;
    #endregion

    private PolyNavAgent _agent;
    public PolyNavAgent agent
    {
        get
        {
            if (!_agent)
            {
                _agent = GetComponent<PolyNavAgent>();
            }
            return _agent;
        }
    }
    
    protected override void Start() {
        base.Start();
        Global<Interpreter>.Instance.events[0] = name;
    }

    /// <summary>
    /// State is computed first so UpdateClick and the base update act on this frame's state;
    /// stopping the agent comes last.
    /// </summary>
    protected override void Update() {
        UpdateStateMachine();
        UpdateClick();
        base.Update();
        UpdateAgentState();
    }

    /// <summary>
    /// First match wins: keyboard input while the agent still has a path yields KeyboardControl,
    /// and UpdateAgentState then stops that path.
    /// </summary>
    void UpdateStateMachine() {
        if (ForcedMovement)
            State = StateMachine.ForcedMovement;
        else if (Global<Interpreter>.Instance.Idling)
            State = StateMachine.Idling;
        else if (InputAxis != Vector2.zero)
            State = StateMachine.KeyboardControl;
        else if (agent.hasPath)
            State = StateMachine.MouseControl;
        else
            State = StateMachine.None;
    }

    /// <summary>
    /// Clicks are taken only in None or MouseControl, so a click during a mouse walk re-targets it;
    /// clicks over UI are ignored.
    /// </summary>
    void UpdateClick() {
        if (State == StateMachine.Idling || 
            State == StateMachine.ForcedMovement ||
            State == StateMachine.KeyboardControl)
            return;
        if (IControl.GetMouseButtonDown(0) && !IsOverMenuIcon)
            StartCoroutine(StartClickMovement());
    }

    private static bool IsOverMenuIcon
    {
        get { return EventSystemUtilities.IsOverUI; }
    }

    protected override void UpdateSpeed() {
        switch (State) {
            case StateMachine.ForcedMovement:
                ActualSpeed = 1f;
                break;
            case StateMachine.Idling:
                // From 1 the speed falls by 0.1 per call until it is no longer above 0, after
                // which the next call sets it to exactly 0.
                if (ActualSpeed > 0f)
                    ActualSpeed -= 0.1f;
                else
                    ActualSpeed = 0f;
                break;
            case StateMachine.KeyboardControl:
                // updated in PlayerKeyboardControls
                break;
            case StateMachine.MouseControl:
                ActualSpeed = 1f;
                break;
            case StateMachine.None:
            default:
                ActualSpeed = 0f;
                break;
        }
    }

    /// <summary>
    /// Keyboard movement is applied to the transform by PlayerKeyboardControls, so any agent path
    /// is stopped while that or idle state holds.
    /// </summary>
    void UpdateAgentState() {
        if (State == StateMachine.Idling || State == StateMachine.KeyboardControl)
            agent.Stop();
    }

    /// <summary>
    /// Teleporting defers to the base behaviour; in None or Idling state the facing is left
    /// unchanged.
    /// </summary>
    protected override void AutoFlip() {
        if (Global<Interpreter>.Instance.State == Interpreter.STATE.TELEPORTING) 
            base.AutoFlip();
        else if (State == StateMachine.KeyboardControl)
            FlipOnDirection(InputAxis.x);
        else if (State == StateMachine.MouseControl)
            FlipOnDirection(agent.movingDirection.x);
        else if (State == StateMachine.ForcedMovement)
            FlipOnDirection(agent.movingDirection.x);
    }

    System.Collections.IEnumerator StartClickMovement() {
        // Waits one frame, then rechecks the state, since idling or a scripted move may have begun
        // meanwhile.
        yield return 0;
        if (State == StateMachine.Idling || 
            State == StateMachine.ForcedMovement)
            yield break;

        var trigger = CharacterMouseTrigger.current;
        var mousePosition = Camera.main.ScreenToWorldPoint(IControl.mousePosition);
        if (trigger != null) {
            Vector3 goal = trigger.Destination;
            // The trigger's event coroutine is only created here; it runs when the agent reports
            // arrival.
            onPlayerArrived = trigger.StartEvent();
            agent.Stop();
            SetDestination(goal, mousePosition);
            // Cleared so the next click does not reuse this trigger.
            CharacterMouseTrigger.current = null;
        }
        else {
            Vector3 goal = mousePosition;
            onPlayerArrived = null;
            agent.Stop();
            SetDestination(goal, mousePosition);
            float counter = 0f;
            // While the button stays held, the goal is re-read from the pointer each time the
            // summed frame time passes 0.3 seconds, after which the counter restarts at 0.
            while (IControl.GetMouseButton(0) && !Global<Interpreter>.Instance.Idling) {
                counter += Time.deltaTime;
                if (counter > 0.3f) {
                    goal = Camera.main.ScreenToWorldPoint(IControl.mousePosition);
                    SetDestination(goal, goal);
                    counter = 0f;
                }
                yield return 0;
            }
        }
    }

    public override IEnumerator MoveTo(Vector3 position) {
        // Makes UpdateStateMachine choose ForcedMovement, which blocks clicks and keyboard control
        // until the walk ends.
        ForcedMovement = true;
        // A scripted arrival starts no trigger event left pending by an interrupted walk.
        onPlayerArrived = null;
        bool canGo = agent.SetDestination(position);
        // Ends at once if the agent refused the destination, otherwise when the path is gone.
        while (canGo && agent.hasPath)
            yield return 0;
        ForcedMovement = false;
    }

    /// <summary>
    /// A direction of exactly 0 leaves the facing unchanged.
    /// </summary>
    void FlipOnDirection(float direction) {
        if (direction < 0f && !FacingLeft)
            Flip(false);
        else if (direction > 0f && FacingLeft)
            Flip(false);
    }

    /// <summary>
    /// Listeners get mousePosition, which for a trigger click differs from the goal the agent walks
    /// to.
    /// </summary>
    void SetDestination(Vector2 goal, Vector2 mousePosition) {
        agent.SetDestination(goal);
        if (OnPlayerChangeDestination != null)
            OnPlayerChangeDestination(mousePosition);
    }

    void OnNavigationStarted() {
    }

    void OnNavigationPointReached() {
    }

    void OnDestinationReached() {
        if (onPlayerArrived != null) {
            // Cleared after starting so repeated arrival callbacks cannot run the same event
            // twice.
            StartCoroutine(onPlayerArrived);
            onPlayerArrived = null;
        }
    }

    void OnDestinationInvalid() {
    }

}
