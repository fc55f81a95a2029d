/*
 * Turns a stepped Scrollbar into a wrap-around selector, driven by up and down buttons or the
 * vertical axis, with a sound and a sprite shown through ButtonHelper parts. Changes coming from
 * the scrollbar's own listener are undone, because OnValueChange restores the last value, so the
 * value effectively moves only through SetScrollbarValue. Holding the axis scrolls once at once,
 * then repeats at the input module's rate after its repeat delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ScrollbarHandler : UISound {

	public SoundEffect Sound;

	public Button button_up;
	public Button button_down;
	public GameObject[] PartList;
	
	Scrollbar scrollbar;
	Dictionary<Button, Sprite> oldSprites = new Dictionary<Button, Sprite>();

	float oldValue;
	float timePassed;
	float repeatInterval;
	float repeatDelay;

	ButtonHelper[] buttonList;

	void Awake()
	{
		scrollbar = gameObject.GetComponent<Scrollbar>();
		// The scrollbar can be used directly only when mouse control is off.
		scrollbar.interactable = !(IControl.MouseEnabled);
		oldValue = scrollbar.value;
		
		buttonList = new ButtonHelper[PartList.Length];
		for (int i = 0; i < PartList.Length; i++)
		{
			buttonList[i] = PartList[i].GetComponent<ButtonHelper>();
		}

		timePassed = 0;
		// Both timings come from the current StandaloneInputModule, so held-axis repeats match
		// ordinary UI navigation.
		repeatInterval = 1/EventSystem.current.GetComponent<StandaloneInputModule>().inputActionsPerSecond;
		repeatDelay = EventSystem.current.GetComponent<StandaloneInputModule>().repeatDelay;
	}
	
	IEnumerator AnimateButton (Button button)
	{
		// The first sprite seen on each button is kept, so a press that comes in mid-animation does
		// not store the pressed sprite as the normal one.
		if (!oldSprites.ContainsKey(button))
			oldSprites[button] = button.image.sprite;
		button.image.sprite = button.spriteState.pressedSprite;
		for (int i = 0; i < 10; i++)
			yield return 0;
		button.image.sprite = oldSprites[button];
	}

	void Update ()
	{
		if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != gameObject)
			return;

		if (Input.GetAxisRaw("Vertical") !=  0)
		{
			// The first frame of a hold scrolls immediately. Repeats begin once repeatDelay plus
			// one interval has passed.
			if (timePassed == 0)
				AutoScroll();
			
			timePassed+=Time.deltaTime;
			if (timePassed >= repeatInterval + repeatDelay)
			{
				// Subtracting repeatInterval rather than resetting keeps the repeat rate steady across
				// uneven frames.
				timePassed-= repeatInterval;
				AutoScroll();
			}
		}
		else
		{
			timePassed=0;
		}
	}

	public void SetScrollbarValue (float newValue)
	{
		// Muting the first persistent listener keeps this assignment from firing it, and the
		// listener is switched back on afterwards.
		scrollbar.onValueChanged.SetPersistentListenerState(0, UnityEventCallState.Off);
		if (oldValue != newValue)
		{
			Sound.Pitch = UIButtonSoundWithMelody.CurrentPitch;
			Play(Sound);
		}
		scrollbar.value = newValue;
		oldValue = newValue;
		scrollbar.onValueChanged.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
		AdjustImage ();
	}

	public void OnValueChange (float value)
	{
		SetScrollbarValue(oldValue);
	}

	void AdjustImage ()
	{
		// Counts the step from the top. With 6 steps, the step width is 0.2, so value 1 gives i =
		// 1 (part 0) and value 0 gives i = 6 (part 5).
		var i = scrollbar.numberOfSteps - (int)(scrollbar.value/(1.0f / (scrollbar.numberOfSteps-1)));
		buttonList[i-1].SetImage();
	}

	void AutoScroll ()
	{		
		if (Input.GetAxisRaw("Vertical") > 0)
		{
			ScrollUp ();
		}
		else
		{
			ScrollDown ();
		}
	}

	public void ScrollUp()
	{
		// Wraps from the top value of 1 to 0; otherwise it moves up by one handle size.
		if (scrollbar.value == 1)
		{
			SetScrollbarValue (0);
		}
		else
		{
			SetScrollbarValue (scrollbar.value  + scrollbar.size);
		}
		StartCoroutine (AnimateButton (button_up));
		UpdateScroll ();
	}

	public void ScrollDown ()
	{
		// Wraps from the bottom value of 0 to 1; otherwise it moves down by one handle size.
		if (scrollbar.value == 0)
		{
			SetScrollbarValue (1);
		}
		else
		{
			SetScrollbarValue (scrollbar.value  - scrollbar.size);
		}
		StartCoroutine (AnimateButton (button_down));
		UpdateScroll ();
	}

	void UpdateScroll(){
		// Reselecting keeps this scrollbar as the current selection, which Update requires before
		// it reads the axis.
		scrollbar.Select();
		AdjustImage ();
	}
}
