/*
 * Shows up to as many choice buttons as the panel has, labelled with a dictionary's keys, and
 * sizes the panel to the widest label. The button callbacks store a zero-based index. WaitChoice
 * polls that index each frame and then sets the matching key to true in the caller's dictionary.
 * PrepareChoices must run first, because it resets the index to -1, which WaitChoice treats as no
 * choice yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoicesController : MonoBehaviour
{
    private const int Y_MARGINS = 80;
    private const int CHOICE_HEIGHT = 100;
    private const int X_MARGINS = 300;
    private const int MIN_WIDTH = 400;

    private Button[] buttons;
    private Text[] texts;
    private RectTransform rectTransform;

    /// <summary>
    /// -1 means no choice yet; the Select methods set 0 to 3.
    /// </summary>
    private int actualChoice;

    // Use this for initialization
    void Start()
    {
        buttons = GetComponentsInChildren<Button>();
        texts = GetComponentsInChildren<Text>();
        rectTransform = GetComponent<RectTransform>();
    }

    public int ActualChoice { get { return actualChoice; } }
    public void PrepareChoices (Dictionary<string, bool> choices)
    {
        // Rerun so the child arrays exist even when the panel was activated this frame, before
        // Unity called Start.
        Start();

        actualChoice = -1;

        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons and texts are paired by child order. Entries beyond the number of choices
            // are made non-interactable and their text is hidden.
            buttons[i].interactable = i < choices.Count;
            texts[i].enabled = i < choices.Count;
        }

        string[] keys = new string[choices.Keys.Count];
        choices.Keys.CopyTo(keys, 0);

        rectTransform.sizeDelta = new Vector2(Interpreter.ScreenWidth, choices.Count * CHOICE_HEIGHT + Y_MARGINS);
        
        float maxWidth = 0;

        for (int i = 0; i < keys.Length; i++)
        {
            texts[i].text = keys[i];
            maxWidth = Mathf.Max(texts[i].preferredWidth + X_MARGINS, maxWidth);
        }

        // Each label's width gets 300 of margin, is capped at the screen width, and is never under
        // 400. A widest label of 50 gives 350, raised to 400.
        maxWidth = Mathf.Max(Mathf.Min(Interpreter.ScreenWidth, maxWidth), MIN_WIDTH);

        rectTransform.sizeDelta = new Vector2(maxWidth, choices.Count * CHOICE_HEIGHT + Y_MARGINS);

        if (IControl.KeyboardEnabled)
        {
            // Sound is muted around the two Select calls, so the keyboard focus lands on the first
            // button without a click sound.
            UISound.NoSound = true;
            buttons[1].Select();
            buttons[0].Select();
            UISound.NoSound = false;
        }
    }

    public IEnumerator WaitChoice(Dictionary<string, bool> choices)
    {
        while (actualChoice == -1)
        {
            yield return 0;
        }

        string[] keys = new string[choices.Keys.Count];
        choices.Keys.CopyTo(keys, 0);

        // The index is turned back into a key through a fresh copy of the keys, so it relies on
        // the same key order that labelled the buttons. Only the chosen key is set; the others are
        // left unchanged.
        choices[keys[actualChoice]] = true;
    }

    public void SelectFirst() { actualChoice = 0; }
    public void SelectSecond() { actualChoice = 1; }
    public void SelectThird() { actualChoice = 2; }
    public void SelectForth() { actualChoice = 3; }
}
