/*
 * Counts whole seconds on a UI text. TimerStart shows the text and image at 0 and adds one each
 * second. TimerStop hides them, stops counting and returns the total. Start must run first, since
 * it fetches both components.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerCooking : SingletonBehaviour<TimerCooking> 
{
	int timer;
	Text text;
	Image image;

	// Use this for initialization
	void Start () 
	{

		text = GetComponentInChildren<Text>();
		image = GetComponentInChildren<Image>();
		text.enabled= false;
 		image.enabled= false;

	}

	public void TimerStart()
	{
		timer= 0;
		image.enabled= true;
		text.enabled= true;
		text.text = timer +"";
		InvokeRepeating("UpdateTimer",1f,1f);
	}

	void UpdateTimer()
	{
		timer++;
		text.text= timer + "";
	}

	public int TimerStop()
	{
		image.enabled= false;
 		text.enabled= false;
		CancelInvoke("UpdateTimer");
		return timer;
	}

}
