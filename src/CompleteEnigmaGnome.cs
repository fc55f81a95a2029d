/*
 * Loads interpreter variables 350 onward into scrollbar positions. When leaving, it converts each
 * scrollbar back to a whole number and stores it in the same variable, then teleports to "Gnomes".
 * Completing the puzzle also sets switch 303, and sets switch 350+i to 1 only where that value
 * equals Solution[i]. Both ways out disable the event system, so no further input is taken during
 * the transition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CompleteEnigmaGnome : MonoBehaviour {

	public Scrollbar[] Scrollbars;
	public float[] Solution;
	Image image;
	Button button;

	void Start() {
		image = GetComponent<Image>();
		button = GetComponent<Button>();
		SetupScrollbars();
	}
	
	void SetupScrollbars()
	{
		for (int i = 0; i < Scrollbars.Length; i++)
		{
			var value = Global<Interpreter>.Instance.GetVariable(350+i);
			// Maps a stored value of 0..5 onto a scrollbar value of 1..0; for example, 2 becomes
			// 0.6.
			var newValue = 1.0f - (value/5.0f);
			Scrollbars[i].GetComponent<ScrollbarHandler>().SetScrollbarValue(newValue);
		}
	}

	/// <summary>
	/// Returns one more than the number rounded to the nearest whole. It subtracts 1 until the
	/// value reaches -0.49 or below: 2.6 goes through 1.6, 0.6, -0.4 and -1.4 and returns 4, while
	/// 2.4 returns 3. Callers subtract 1 to get the rounded value.
	/// </summary>
	int Approx(float number) {
		int result = 0;
		while(number > -0.49)
		{
			number--;
			result ++;
		}
		return result;
	}

	public void ExitEnigma () {
		EventSystem.current.enabled = false;
		for (int i = 0; i < Scrollbars.Length; i++)
		{
			// Reverses the mapping used in SetupScrollbars: a value near 0.6 gives about 2.0,
			// Approx returns 3, and 2 is stored.
			int result = Approx((1.0f - Scrollbars[i].value)*5.0f) - 1;
			Global<Interpreter>.Instance.SetVariable(350+i, result);
		}
		StartCoroutine (Transition ());
	}

	public void CompleteEnigma () {
		image.sprite = button.spriteState.pressedSprite;
		Destroy(button);
		Global<Interpreter>.Instance.SetSwitch (303, 1);
		EventSystem.current.enabled = false;
		for (int i = 0; i < Scrollbars.Length; i++)
		{
			int result = Approx((1.0f - Scrollbars[i].value)*5.0f) - 1;
			Global<Interpreter>.Instance.SetSwitch (350+i, result == Solution[i]?1:0);
			Global<Interpreter>.Instance.SetVariable(350+i, result);
		}
		StartCoroutine (Transition ());
	}

	IEnumerator Transition() {
		yield return StartCoroutine (Global<Globals>.Instance.Teleport ("Gnomes"));
	}
}
