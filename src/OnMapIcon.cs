/*
 * Shows a map icon in animator state ID only while the Interpreter is not idling. It hides the
 * icon at once on idle, and shows it again 0.1 seconds after idling ends unless idling resumes
 * first.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnMapIcon : MonoBehaviour 
{
	public int ID;

	private Renderer _renderer;
	private Animator animator;
	
	private IEnumerator enableAfter;
	
	void Start()
	{
		_renderer = GetComponent<Renderer>();
		animator = GetComponent<Animator>();
		
		animator.SetInteger("state", ID);
		
		Interpreter.StateChanged += StateChanged;

		// This direct call sets the starting visibility before any state event arrives.
		StateChanged(null, null);
	}

	private void OnDestroy()
	{
		Interpreter.StateChanged -= StateChanged;
	}

	private void StateChanged(object sender, EventArgs e)
	{
		if(Global<Interpreter>.Instance.Idling)
		{
			_renderer.enabled = false;
			
			if(enableAfter != null) 
				Globals.CancelTimeOut(enableAfter);
			
			enableAfter = null;
		}
		else
		{
			enableAfter = Globals.SetTimeOut(() => 
			{
				// The check covers the renderer being destroyed before the timeout fires.
				if(_renderer != null)
					_renderer.enabled = true;
			}, 0.1f);
		}
	}
}
