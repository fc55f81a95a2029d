/*
 * A mouse click, when input is allowed, records this trigger as current; if the parent
 * interpreter's item check passes, it switches the interpreter to event state and runs the
 * parent's event coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterMouseTrigger : MouseTrigger {
	bool soundPlaying;
	XMLInterpreter _parent;
	PlayerController _player;
	public Vector3 TalkPosition;
	public static CharacterMouseTrigger current;
	
	public Vector3 Destination {
		// World point offset from this object's position by TalkPosition.
		get { return this.transform.position + TalkPosition; }
	}
	
	public System.Collections.IEnumerator StartEvent () {
		Global<Interpreter>.Instance.State = Interpreter.STATE.EVENT;
		current = null;
		Parent.AdjustOrientation();//主人公が条件廻りを見て目線を調整（2013/12/04）
		yield return StartCoroutine (Parent.StartEvent ());
	}
	
	private string IconById(int id){
		switch (id){
		case 1:
			return "talk";
		default:
			return "watch";
		}
	}
	
	protected virtual void OnMouseDown() {
		// Clicks are ignored when mouse input is disabled, while the interpreter idles, or over
		// UI; current is left untouched then.
		if (!IControl.MouseEnabled) return;
		if (Global<Interpreter>.Instance.Idling) return;
		if (EventSystemUtilities.IsOverUI) return;
		
		current = this;
		if (Parent.CheckItemInHand())
			StartCoroutine (StartEvent ());
	}
	
	private void PlaySound () {
		if (Global<Interpreter>.Instance.Idling || soundPlaying)
			return;
		var delay = GlobalBehaviour<MusicManager>.Instance.PlaySound ("twui");
		// The flag blocks replays until StopSound fires after the clip's returned delay.
		soundPlaying = true;
		Invoke ("StopSound", delay);
	}
	
	void StopSound () {
		soundPlaying = false;
	}
	
	private XMLInterpreter Parent {
		get {
			if (_parent == null) _parent = GetComponentInParent<XMLInterpreter>();
			return _parent;
		}
	}
	
	private PlayerController Player {
		get {
			if (_player == null) _player = Globals.Player.GetComponent<PlayerController>();
			return _player;
		}
	}
}
