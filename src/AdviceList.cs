/*
 * Runs a scripted tutorial. Each call to Next runs the next entry of a fixed step list, which
 * queues a translated advice message and returns a game state for the controller. Update shows the
 * queued messages one at a time through a coroutine, and the static Message.Current acts as the
 * busy flag, so a message is dequeued only after the previous one has been cleared. Wrong drops
 * the messages whose key contains "Stupid", Correct clears everything and queues one praise
 * message, and TimeOut appends a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TranslationManager))]
public class AdviceList : SingletonBehaviour<AdviceList>
{
    class Message
    {
        /// <summary>
        /// List holds translation keys whose translations are put into the "%s" placeholders of the
        /// text; Time is passed to the dialogue as its autoclose value.
        /// </summary>
        public Message(string value, float time, params string[] list)
        {
            this.Value = value;
            this.Time = time;
            this.List = list;

            this.Delay = 0;
        }

        /// <summary>
        /// Delay is the wait in seconds before the text appears; for example, AdviseStupid4 waits
        /// 1.5 s and is then shown with autoclose 2.5.
        /// </summary>
        public Message(string value, float time, float delay, params string[] list)
        {
            this.Value = value;
            this.Time = time;
            this.List = list;

            this.Delay = delay;
        }

        public string Value { get; private set; }
        public float Time { get; private set; }
        public string[] List { get; private set; }

        public float Delay { get; private set; }

        /// <summary>
        /// Static, so every AdviceList shares one value; null means nothing is on screen, which
        /// lets Update dequeue the next message.
        /// </summary>
        static public Message Current { get; set; }
    }

    Action[] steps;
    Queue<Message> messages;

    int currentIndex;
    /// <summary>
    /// Written by DialogueState and read back by Next right after the step runs.
    /// </summary>
    SprigganGameController.SprigganState nextState;

    void Start()
    {
        // Reset runs first so that the queue exists before Update reads its Count.
        Reset();

        // Each entry is a lambda, so its Message and state are created only when Next invokes it,
        // and they are created again on every run.
        steps = new Action[]
        {
            () => DialogueState(new Message("AdviseStart", 3), SprigganGameController.BuildState(4f, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseIngredient", 3, "Fish"), SprigganGameController.BuildState(5f, SprigganGameController.StateType.INGREDIENT, Ingredients.Fish)),
            () => DialogueState(new Message("AdviseFire", 3), SprigganGameController.BuildState(5f, SprigganGameController.StateType.FIRE)),
            () => DialogueState(new Message("AdviseMix", 3, "10"), SprigganGameController.BuildState(5f, SprigganGameController.StateType.MIXSTART)),
            () => DialogueState(new Message("AdviseStupid4", 2.5f, 1.5f), SprigganGameController.BuildState(0.1f, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseStupid5", 2.5f), SprigganGameController.BuildState(15f, SprigganGameController.StateType.MIXEND, BestTimes.Fish)),
            () => DialogueState(new Message("AdviseFire", 3), SprigganGameController.BuildState(5f, SprigganGameController.StateType.FIRE)),

            () => DialogueState(new Message("AdviseIngredient", 3, "Carrot"), SprigganGameController.BuildState(5f, SprigganGameController.StateType.INGREDIENT, Ingredients.Carrot)),
            () => DialogueState(new Message("AdviseIngredient", 3, "Potato"), SprigganGameController.BuildState(5f, SprigganGameController.StateType.INGREDIENT, Ingredients.Potato)),
            () => DialogueState(new Message("AdviseMix", 3, "7"), SprigganGameController.BuildState(5f, SprigganGameController.StateType.MIXSTART)),
            () => DialogueState(new Message("AdviseStupid1", 5), SprigganGameController.BuildState(12f, SprigganGameController.StateType.MIXEND, BestTimes.Vegetables)),
            () => DialogueState(new Message("AdviseStupid6", 3), SprigganGameController.BuildState(3, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseStupid7", 4), SprigganGameController.BuildState(4, SprigganGameController.StateType.WAIT)),

            () => DialogueState(new Message("AdviseStupid8", 3), SprigganGameController.BuildState(5, SprigganGameController.StateType.INGREDIENT, Ingredients.Herb)),
            () => DialogueState(new Message("AdviseMix", 2, "3"), SprigganGameController.BuildState(5, SprigganGameController.StateType.MIXSTART)),
            () => DialogueState(new Message("AdviseStupid14", 3), SprigganGameController.BuildState(5, SprigganGameController.StateType.MIXEND, BestTimes.Herb)),

            () => DialogueState(new Message("AdviseStupid9", 3.5f), SprigganGameController.BuildState(5, SprigganGameController.StateType.INGREDIENT, Ingredients.Fish)),
            () => DialogueState(new Message("AdviseStupid10", 3), SprigganGameController.BuildState(3, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseFire", 1), SprigganGameController.BuildState(5f, SprigganGameController.StateType.FIRE)),
            () => DialogueState(new Message("AdviseStupid11", 5), SprigganGameController.BuildState(5, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseStupid12", 3), SprigganGameController.BuildState(3, SprigganGameController.StateType.WAIT)),
            () => DialogueState(new Message("AdviseStupid13", 3), SprigganGameController.BuildState(5, SprigganGameController.StateType.MIXSTART)),
            () => DialogueState(new Message("AdviseStupid15", 3), SprigganGameController.BuildState(6, SprigganGameController.StateType.MIXEND, -1))
        };
    }

    void Update()
    {
        // The null check keeps messages from overlapping: a new coroutine starts only after
        // DisplayMessage, Wrong or Correct has cleared Current.
        if (Message.Current == null && messages.Count > 0)
        {
            Message.Current = messages.Dequeue();
            StartCoroutine(DisplayMessage());
        }
    }

    public void Reset()
    {
        messages = new Queue<Message>();
        currentIndex = 0;
    }

    /// <summary>
    /// Shows Current: it waits out the Delay, builds the translated text, then waits on
    /// MessageFacade.SetDialogue before it clears Current.
    /// </summary>
    IEnumerator DisplayMessage()
    {
        Debug.LogWarning("Setting message!");
        Message message = Message.Current;
        if (message.Delay > 0)
        {
            yield return new WaitForSeconds(message.Delay);
        }
        string s = Translate.String[message.Value];
        // string.Replace swaps every "%s" in one call, so the first entry of List fills all the
        // placeholders and any later entries find none left.
        foreach (string param in message.List)
        {
            s = s.Replace("%s", Translate.String[param]);
        }
        yield return StartCoroutine(MessageFacade.Instance.SetDialogue(gameObject, s, autoclose: message.Time));
        // Reached only when the dialogue coroutine finishes normally; if the coroutine is stopped,
        // Wrong or Correct must reset Current themselves.
        Message.Current = null;
    }

    void DialogueState(Message message, SprigganGameController.SprigganState state)
    {
        messages.Enqueue(message);
        nextState = state;
    }

    /// <summary>
    /// Returns the state set by the step it just ran, or null once currentIndex has passed the last
    /// step; Reset rewinds the index to 0.
    /// </summary>
    public SprigganGameController.SprigganState Next()
    {
        if (currentIndex < steps.Length)
        {
            steps[currentIndex++]();
            return nextState;
        }
        return null;
    }

    public void Wrong()
    {
        // A message on screen is cut short only if its key contains "Stupid"; any other message
        // keeps playing.
        if (Message.Current != null && Message.Current.Value.Contains("Stupid"))
        {            
            base.StopAllCoroutines();
            // Stopping the coroutine skips its own reset of Current, so Current is cleared here or
            // Update would never show another message.
            Message.Current = null;
            MessageFacade.Instance.StopAllCoroutines();
            MessageFacade.Instance.SetEnabledAll(false);
        }
        // Rebuilds the queue in its original order and keeps every message whose key lacks
        // "Stupid".
        Message[] arrayOfQueue = messages.ToArray();
        messages = new Queue<Message>();
        foreach (Message msg in arrayOfQueue)
        {
            if (!msg.Value.Contains("Stupid"))
                messages.Enqueue(msg);            
        }
    }

    /// <summary>
    /// Stops any message in progress, hides all dialogues and empties the queue, so AdviseCorrect
    /// becomes the next and only message that Update shows.
    /// </summary>
    public void Correct()
    {
        base.StopAllCoroutines();
        MessageFacade.Instance.StopAllCoroutines();
        MessageFacade.Instance.SetEnabledAll(false);
        Message.Current = null;
        messages = new Queue<Message>();
        GlobalBehaviour<MusicManager>.Instance.PlaySound("correct");
        messages.Enqueue(new Message("AdviseCorrect", 1.5f));
    }

    public void TimeOut()
    {
        messages.Enqueue(new Message("AdviseTimeOut", 1.5f));
    }

    /// <summary>
    /// True while messages remain queued; the message on screen has already left the queue and does
    /// not count.
    /// </summary>
    public bool WaitForComplete
    {
        get
        {
            return messages.Count > 0;
        }
    }

    /// <summary>
    /// Looked up on every access; RequireComponent keeps a TranslationManager on this object.
    /// </summary>
    TranslationManager Translate
    {
        get { return GetComponent<TranslationManager>(); }
    }
}
