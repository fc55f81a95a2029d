/*
 * Plays an animator state chosen by condition whenever the interpreter's state changes,
 * subscribing in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Seq = System.Collections.IEnumerator;

public class ChangeAnimation : MonoBehaviour {
	[Serializable]
	public class ConditionalAnimation {
		public string condition;
		public string animation;
	}
	public ConditionalAnimation[] Animations;
	Animator animator;
	XMLInterpreter eventController;
	private void Awake(){
		animator = GetComponentInChildren<Animator>();
		eventController = GetComponentInChildren<XMLInterpreter>();
		Interpreter.StateChanged += EvaluateCondition;
	}
	void OnDestroy() {
		Interpreter.StateChanged -= EvaluateCondition;
	}
	public void EvaluateCondition(object sender, EventArgs e){
		// Entries are checked last to first, so later entries take priority; with no match the
		// animator is left as is.
		foreach (var animation in Animations.Reverse()){
			if (Evaluator.EvalConditions(animation.condition, eventController.id)){
				animator.Play (animation.animation);
				return;
			}
		}
	}
}
