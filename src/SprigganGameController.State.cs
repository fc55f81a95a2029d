/*
 * Defines the input kinds, state kinds, signal object and state classes the controller uses to
 * judge player actions. The controller passes each InputSignal to the current state's Handle,
 * which calls the controller's Correct or Wrong. Constructing any active state cancels the
 * controller's pending TimeOut and schedules a new one, so only the newest state's countdown can
 * fire. When it fires, the controller calls that state's TimedOut. Fire, mix and ingredient states
 * deduct a point and report to AdviceList there; the waiting state only logs.
 */
using UnityEngine;


public partial class SprigganGameController : SingletonBehaviour<SprigganGameController>, ITranslatable
{
    public enum Inputs
    {
        FireOn = 0,
        Ingredient = 1,
        MixStart = 2,
        MixEnd = 3,
    }

    public enum StateType
    {
        WAIT = 0,
        FIRE = 1,
        MIXSTART = 2,
        MIXEND = 3,
        INGREDIENT = 4,
    }

    /// <summary>
    /// Sender is the behaviour told about a wrong move. For Ingredient and MixEnd the payload is
    /// read with an (int) unboxing cast, so it must hold a boxed int.
    /// </summary>
    public class InputSignal
    {
        public CookingBehaviour sender;
        public Inputs type;
        public object payload;

        public InputSignal(CookingBehaviour sender, Inputs type, object payload)
        {
            this.sender = sender;
            this.type = type;
            this.payload = payload;
        }

        public InputSignal(CookingBehaviour sender, Inputs type)
        {
            this.sender = sender;
            this.type = type;
            // Boxing 0 here keeps a later (int) cast on the payload from failing when no payload
            // was given.
            this.payload = 0;
        }
    }

    public abstract class SprigganState : GameState<SprigganGameController>
    {
        float time;
        public abstract void Handle(InputSignal signal);
        protected SprigganState(SprigganGameController parent, float time) : base(parent) { this.time = time; }
        public float Time { get { return time; } }
        /// <summary>
        /// The parameterless Handle is left empty; player input goes through the
        /// Handle(InputSignal) overload.
        /// </summary>
        public override void Handle() {}
    }

    /// <summary>
    /// Ignores every signal and schedules no countdown. The controller uses it before play starts
    /// and after the list of states runs out.
    /// </summary>
    public class StateIdle : SprigganState
    {
        public StateIdle(SprigganGameController parent) : base(parent, 0) {}
        public override void Handle(InputSignal signal) {}
        public override void Update() {}
        public override void TimedOut() {}
    }

    public abstract class StateActive : SprigganState
    {
        protected StateActive(SprigganGameController parent, float time) : base(parent, time) {
            // Cancelling first stops an earlier state's countdown from firing during this one. The
            // countdown starts at construction, even if the state is never assigned.
            parent.CancelInvoke("TimeOut");
            parent.Invoke("TimeOut", time);
        }
    }
    public class StateWaiting : StateActive
    {
        public StateWaiting(SprigganGameController parent, float time) : base(parent, time) {}
        public override void Handle(InputSignal signal) {
            // Any signal during a wait counts as a mistake.
            parent.Wrong(signal);
        }
        public override void Update() {}
        public override void TimedOut() {
            // No penalty here; the controller's TimeOut then moves on to the next state.
            LOG("Wait ending, extracting new state");
        }
    }

    public class StateFire : StateActive
    {
        public StateFire(SprigganGameController parent, float time) : base(parent, time) {}
        public override void Handle(InputSignal signal) {
            if (signal.type == Inputs.FireOn) parent.Correct(signal);
            else parent.Wrong(signal);
        }
        public override void Update() {}
        public override void TimedOut() {
            // A missed step costs one point; after this the controller advances to the next state.
            parent.Score--;
            AdviceList.Instance.TimeOut();
        }
    }

    public class StateMixStart : StateActive
    {
        public StateMixStart(SprigganGameController parent, float time) : base(parent, time) {}
        public override void Handle(InputSignal signal) {
            if (signal.type == Inputs.MixStart) parent.Correct(signal);
            else parent.Wrong(signal);
        }
        public override void Update() {}
        public override void TimedOut() {
            parent.Score--;
            AdviceList.Instance.TimeOut();
        }
    }

    public class StateMixEnd : StateActive
    {
        int secondsElapsed;
        /// <summary>
        /// A secondsElapsed of -1 accepts any mix duration.
        /// </summary>
        public StateMixEnd(SprigganGameController parent, float time, int secondsElapsed) : base(parent, time) {
            this.secondsElapsed = secondsElapsed;
        }
        public override void Handle(InputSignal signal) {
            if (signal.type == Inputs.MixEnd)
            {
                // The payload is the number of seconds reported with the MixEnd signal.
                int seconds = (int)signal.payload;

                // With secondsElapsed 5, a payload of 5 is correct and 4 is wrong. Passing true to
                // Wrong makes it also advance to the next state.
                if (secondsElapsed == -1 || secondsElapsed == seconds)
                    parent.Correct(signal);
                else
                    parent.Wrong(signal, true);
            }
            else if (signal.type != Inputs.MixStart) {
                parent.Wrong(signal);
            }
        }
        public override void Update() {}
        public override void TimedOut() {
            parent.Score--;
            AdviceList.Instance.TimeOut();
        }
    }

    public class StateIngredient : StateActive
    {
        int ingredient;
        public StateIngredient(SprigganGameController parent, float time, int ingredient) : base(parent, time) {
            this.ingredient = ingredient;
        }
        public override void Handle(InputSignal signal) {
            // The && short-circuit means the payload is only cast for Ingredient signals. Both the
            // type and the index must match: with ingredient 2, a payload of 3 is wrong.
            if (signal.type == Inputs.Ingredient && (int)signal.payload == ingredient)
                parent.Correct(signal);
            else
                parent.Wrong(signal);
        }
        public override void Update() {}
        public override void TimedOut() {
            parent.Score--;
            AdviceList.Instance.TimeOut();
        }
    }
}
