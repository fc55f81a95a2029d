/*
 * Dims this renderer to half grey while the interpreter is in menu state, and restores white for
 * any other state on each change.
 */
using UnityEngine;

public class Foreground : MonoBehaviour {

	private void Awake() {
		Interpreter.StateChanged += HandleStateChanged;
	}

	private void OnDestroy() {
		Interpreter.StateChanged -= HandleStateChanged;
	}

	private void HandleStateChanged(object sender, System.EventArgs e) {
		if(Global<Interpreter>.Instance.State == Interpreter.STATE.MENU) {
			GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1);
		} else {
			GetComponent<Renderer>().material.color = Color.white;
		}
	}
}
