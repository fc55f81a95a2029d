/*
 * Single entry point for on-screen messages: an info box, a speaker balloon, a choice panel and a
 * fading global message. Each is a child of this object, found by name and cached. Each Set
 * coroutine disables the canvas, activates and fills its panel, then re-enables the canvas so the
 * new layout appears at once. It then waits for input, a timer or a choice, and deactivates every
 * panel unless told to keep it. lastSpeaker carries over between SetDialogue calls to choose a
 * full pop-in or a short pulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text.RegularExpressions;

public class MessageFacade : SingletonBehaviour<MessageFacade>
{
    /// <summary>
    /// Used as autoclose: -1 waits for a Submit or left-click press and then its release. A value
    /// above 0 waits that many seconds, and any other value continues at once.
    /// </summary>
    public const float WAIT_FOR_KEYS = -1;

    public Sprite TutorialSprite;
    public Sprite ItemSprite;

    private GameObject message;
    private GameObject globalMessage;
    private GameObject choices;
    private GameObject infoBox;

    private GameObject lastSpeaker;

    bool DisableOnFirstFrame;

    private void Start()
    {
        // All panels are active during Start and the first frame, and the first Update deactivates
        // them all.
        SetEnabledAll(true);
        DisableOnFirstFrame = true;

        // Fonts enlarge
        Text[] allTexts = GetComponentsInChildren<Text>();
        foreach (Text t in allTexts)
        {
            // Scales every child text's font by 1.4, truncated, so 30 becomes 42.
            t.fontSize = (int) (t.fontSize * 1.4f);
        }
    }

    private void Update()
    {
        if (DisableOnFirstFrame)
        {
            SetEnabledAll(false);
            DisableOnFirstFrame = false;
        }
    }

	// Get a child GameObject of MessageSystem by name, including inactive ones
	private GameObject FindChild(string name)
	{
        RectTransform[] children = GetComponentsInChildren<RectTransform>(true);
        // Searches inactive children too, with an exact ordinal name match, and returns the first
        // hit. With no match, Array.Find yields null and reading gameObject throws.
        RectTransform result = Array.Find(children, (RectTransform search) => search.name.Equals(name, StringComparison.Ordinal));
        return result.gameObject;
    }

	#region Info Box
	public IEnumerator SetInfoBox(string text, Params options = null)
    {
        options = Params.Default (options, new object[] { "autoclose", WAIT_FOR_KEYS, "position", Vector2.zero });
        yield return 0;
        CanvasEnabled(false);
        InfoBox.SetActive(true);
        
        Text textComponent = InfoBox.GetComponentInChildren<Text>();
        // Joins lines at any newline not preceded by a period. "Press\nA" becomes "Press A", while
        // "Done.\nNext" keeps its break.
        textComponent.text = Regex.Replace(text, @"([^.])\n", "$1 ").Trim();

        RectTransform rectTransform = InfoBox.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = options.Get<Vector2>("position");

        // Adds 90 of padding to the text size, and caps the width at 1180. A 400-wide text gives a
        // 490-wide box.
        float width = Mathf.Min(textComponent.preferredWidth + 90, 1180);

        rectTransform.sizeDelta = new Vector2(width, textComponent.preferredHeight + 90);

        Image imageComponent = InfoBox.transform.FindChild("Image").GetComponentInChildren<Image>();
        // Only the tutorial variant plays the balloon sound.
        if (options.Get<bool>("tutorial"))
        {
            GlobalBehaviour<MusicManager>.Instance.PlaySound("balloon");
            imageComponent.sprite = TutorialSprite;
        }
        else
        {
            imageComponent.sprite = ItemSprite;
        }

        CanvasEnabled(true);

        rectTransform.localScale = new Vector3(0.5f, 0.5f, 1);
        yield return StartCoroutine(Globals.Instance.UIScaleTo(rectTransform, Vector3.one, 0.15f, Back.EaseOut));

        if (options.Get<float>("autoclose") == WAIT_FOR_KEYS)
        {
            while (!IControl.GetButtonDown ("Submit") && !IControl.GetMouseButtonDown(0)) yield return 0;
            // Also we wait for unpress
            while (!IControl.GetButtonUp ("Submit") && !IControl.GetMouseButtonUp(0)) yield return 0;
        }
        else if (options.Get<float>("autoclose") > 0)
        {
            yield return new WaitForSeconds(options.Get<float>("autoclose"));
        }
        
        // The "keep" option leaves every panel shown after the wait.
        if (!options.Get<bool>("keep")) SetEnabledAll(false);

        yield return 0;
    }
	#endregion

	#region Message
    public IEnumerator SetDialogue(GameObject speaker, string newText, bool keep = false, bool thinking = false, float autoclose = WAIT_FOR_KEYS)
    {
        yield return 0;
        CanvasEnabled(false);
        Message.SetActive(true);

        BalloonMessageController script = Message.GetComponent<BalloonMessageController>();
        script.PrepareDialogue(speaker, newText, thinking);

        CanvasEnabled(true);

        script.ShowDialogue();
        // Full pop-in when the speaker differs from the one kept by the previous call, or is null.
        // Otherwise the balloon only pulses.
        yield return StartCoroutine(script.AnimateBalloon(lastSpeaker != speaker || speaker == null));

        if (autoclose == WAIT_FOR_KEYS)
        {
            while (!IControl.GetButtonDown ("Submit") && !IControl.GetMouseButtonDown(0)) yield return 0;
            // Also we wait for unpress
            while (!IControl.GetButtonUp ("Submit") && !IControl.GetMouseButtonUp(0)) yield return 0;
        }
        else if (autoclose > 0)
        {
            yield return new WaitForSeconds (autoclose);
        }
        
        // Keeping remembers the speaker and leaves the balloon open for the next line. Otherwise
        // it shrinks out, all panels are deactivated and lastSpeaker is cleared.
        if (keep) {
            lastSpeaker = speaker;
        } else {
            lastSpeaker = null;
            yield return StartCoroutine(script.AnimateBalloonOut());
            SetEnabledAll(false);
        }

        yield return 0;
    }
	#endregion

	#region Choices
    public IEnumerator SetChoice(Dictionary<string, bool> choices)
    {
        yield return 0;

        CanvasEnabled(false);
        Choices.SetActive(true);

        ChoicesController script = Choices.GetComponent<ChoicesController>();
        script.PrepareChoices(choices);

        CanvasEnabled(true);
        
        // Completes once a button has been pressed, and leaves the chosen key set to true in the
        // caller's dictionary.
        yield return StartCoroutine(script.WaitChoice(choices));

        SetEnabledAll(false);

        yield return 0;
    }
	#endregion

	#region GlobalMessage
    public IEnumerator SetGlobalMessage(string message)
    {
        return SetGlobalMessage(message, Color.white, 1f);
    }

    public IEnumerator SetGlobalMessage(string message, Color color, float time)
    {
        CanvasEnabled(false);
        GlobalMessage.SetActive(true);

        TextMeshProUGUI text = GlobalMessage.GetComponent<TextMeshProUGUI>();
        text.text = message;
        // Starts fully transparent in the target colour.
        text.color = new Color(color.r, color.g, color.b, 0);

        CanvasEnabled(true);

        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // Color.Lerp clamps t, so once timer reaches 1 the text is exactly the target colour.
            text.color = Color.Lerp(text.color, color, timer);
            yield return 0;
        }

        CanvasEnabled(true);

        yield return 0;
    }
	
    public IEnumerator UnsetGlobalMessage(float time = 1f)
    {
        TextMeshProUGUI text = GlobalMessage.GetComponent<TextMeshProUGUI>();
        // Target is the current colour with zero alpha; once faded, every panel is deactivated.
        Color color = new Color(text.color.r, text.color.g, text.color.b, 0);

        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            text.color = Color.Lerp(text.color, color, timer);
            yield return 0;
        }

        SetEnabledAll(false);

        yield return 0;
    }
	#endregion

    /// <summary>
    /// Toggles only the Canvas component; each panel's active state is unchanged.
    /// </summary>
    public void CanvasEnabled(bool value)
    {
        this.GetComponent<Canvas>().enabled = value;
    }

    public void SetEnabledAll(bool value)
    {
        Message.SetActive(value);
        Choices.SetActive(value);
        InfoBox.SetActive(value);
        GlobalMessage.SetActive(value);
    }

	#region GameObjects
    public GameObject InfoBox
    {
        // Looked up on first use and cached. Because a destroyed Unity object compares equal to
        // null, the search runs again if the child is gone.
        get { return infoBox = (infoBox==null ? FindChild ("InfoBox") : infoBox); }
    }

    public GameObject Message
    {
        get { return message = (message==null ? FindChild ("Message") : message); }
    }

    private GameObject GlobalMessage
    {
        get { return globalMessage = (globalMessage==null ? FindChild("GlobalMessage") : globalMessage); }
    }

    public GameObject Choices
    {
        get { return choices = (choices==null ? FindChild("Choices") : choices); }
    }

    /// <summary>
    /// True while the balloon panel is active in the hierarchy.
    /// </summary>
    public bool MessageRunning { get { return Message.activeInHierarchy; } }
	#endregion

}
