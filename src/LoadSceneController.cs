/*
 * Drives the save-slot loading screen as a small state machine: the tutorial runs first with input
 * off, then the slot list, slot detail and confirm panels take turns having live buttons. SaveSlot
 * buttons call SetStateTransition, which slides SlotSlider between list and detail before the
 * final state is set. Every state change goes through SetState, which resets all panels first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadSceneController : SingletonBehaviour<LoadSceneController>
{
    [Header("State 0 (Optional): Tutorial")]
    public LoadingScreenTutorial Tutorial;

    [Header("State 1: Selecting Slots")]
    public RectTransform SelectingSlots;
    public GameObject FirstActiveSelectingSlots;
    public GameObject BackSelectingSlots;

    [Header("State 2: Selecting Slots")]
    public RectTransform SlotDetail;
    public GameObject FirstActiveSlotDetail;
    public GameObject BackSlotDetail;


    [Header("State 3: Confirm Menu")]
    public RectTransform ConfirmMenu;
    public GameObject FirstActiveConfirmMenu;
    public GameObject BackSlotConfirmMenu;

    [Header("Other")]
    public RectTransform SlotSlider;

    public enum StateMachine
    {
        Idle,
        Base,
        EmptySelected,
        Selected,
        Confirm
    }

    /// <summary>
    /// Written only by SetState; Update reads it to choose which Back button Cancel selects.
    /// </summary>
    StateMachine CurrentState;

    EventSystem eventSystem;

    private void Start()
    {
        eventSystem = EventSystem.current;

        // Complete reads a PlayerPrefs key, so once the tutorial has finished it is skipped on
        // later starts.
        if (Tutorial.Complete)
            SetState(StateMachine.Base);
        else
        {
            SetState(StateMachine.Idle);
            Tutorial.Run(() =>
            {
                SetState(StateMachine.Base);
            });
        }
    }

    void Update()
    {
        // Cancel only moves the selection onto the current panel's Back button; Idle and
        // EmptySelected ignore it.
        if (IControl.GetButtonDown("Cancel"))
        {
            switch (CurrentState)
            {
                case StateMachine.Base:
                    eventSystem.SetSelectedGameObject(BackSelectingSlots);
                    break;
                case StateMachine.Selected:
                    eventSystem.SetSelectedGameObject(BackSlotDetail);
                    break;
                case StateMachine.Confirm:
                    eventSystem.SetSelectedGameObject(BackSlotConfirmMenu);
                    break;
            }
        }
    }

    public void SetState(StateMachine newState)
    {
        CurrentState = newState;

        // Reset first: confirm hidden, both panels' buttons disabled and input enabled, so each
        // case only turns on what its state needs.
        ConfirmMenu.gameObject.SetActive(false);
        SetButtonsInteractable(SelectingSlots.gameObject, false);
        SetButtonsInteractable(SlotDetail.gameObject, false);
        eventSystem.enabled = true;
        switch (CurrentState)
        {
            case StateMachine.Idle:
                // Disabling the EventSystem blocks all UI input while the tutorial, a slide or a
                // scene change runs.
                eventSystem.enabled = false;
                break;
            case StateMachine.Base:
                SetButtonsInteractable(SelectingSlots.gameObject, true);
                if (IControl.KeyboardEnabled)
                    EventSystemDefaultSelection.Evaluate(eventSystem, FirstActiveSelectingSlots);
                break;
            case StateMachine.EmptySelected:
                // An empty slot skips the detail view and loads at once, with no saved data to
                // apply.
                LoadGame();
                break;
            case StateMachine.Selected:
                SetButtonsInteractable(SlotDetail.gameObject, true);
                if (IControl.KeyboardEnabled)
                    EventSystemDefaultSelection.Evaluate(eventSystem, FirstActiveSlotDetail);
                break;
            case StateMachine.Confirm:
                ConfirmMenu.gameObject.SetActive(true);
                if (IControl.KeyboardEnabled)
                    EventSystemDefaultSelection.Evaluate(eventSystem, FirstActiveConfirmMenu);
                break;
        }
    }

    public void SetStateTransition(StateMachine state)
    {
        switch (state)
        {
            case StateMachine.Selected:
                // Copies the selected slot's name into the detail panel's own SaveSlot so it shows
                // the same preview; SaveSlot.Current must already be set, as SaveSlot.Select does.
                var saveSlot = SlotDetail.GetComponentInChildren<SaveSlot>();
                saveSlot.SetSlotName(SaveSlot.Current.SlotName);
                // Slides the slider's offsetMin 3840 units left to show the detail panel; Base
                // slides it back to zero.
                StartCoroutine(TransitionState(new Vector2(-3840f, 0f), state));
                break;
            case StateMachine.Base:
                StartCoroutine(TransitionState(Vector2.zero, state));
                break;
            default:
                SetState(state);
                break;
        }
    }

    void SetButtonsInteractable(GameObject panel, bool interactable)
    {
        var buttons = panel.GetComponentsInChildren<Button>();
        foreach (var button in buttons)
            button.interactable = interactable;
    }

    IEnumerator TransitionState(Vector2 destination, StateMachine final)
    {
        SetState(StateMachine.Idle);

        iTween.ValueTo(SlotSlider.gameObject, iTween.Hash("from", SlotSlider.offsetMin, "to", destination, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "MoveGUIElement"));
        // The Idle state set above holds for the whole slide; this polls each frame until iTween
        // has no tweens left on the slider.
        while (iTween.Count(SlotSlider.gameObject) > 0)
            yield return 0;
        SetState(final);
    }

	/// <summary>
	/// Called by the slide tween's onupdate; writes each interpolated offset to SlotSlider.
	/// </summary>
	void MoveGUIElement(Vector2 position)
	{
        SlotSlider.offsetMin = position;
	}

    public void ToSlotList()
    {
        SetStateTransition(StateMachine.Base);
    }

    public void Back()
    {
        // Sets MainMenuController's SkipIntro flag before leaving for the Intro scene.
        MainMenuController.SkipIntro = true;
        StartCoroutine(this.TeleportTo("Intro"));
    }

    public void CloseConfirm()
    {
        SetState(StateMachine.Selected);
    }

    public void OpenConfirm()
    {
        SetState(StateMachine.Confirm);
    }

    public void LoadGame()
    {
        SaveSlot.Current.Load();
    }

    public void Destroy()
    {
        // Starts the slide back to the list before Current.Destroy clears SaveSlot.Current and
        // deletes that slot's save.
        SetStateTransition(StateMachine.Base);
        SaveSlot.Current.Destroy();
    }

    public IEnumerator TeleportTo(string mapName)
    {
        SetState(StateMachine.Idle);
        yield return StartCoroutine(Cover.Instance.FadeIn(0.5f));
        yield return TeleportManager.LightTeleport(mapName);
    }
}
