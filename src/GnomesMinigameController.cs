/*
 * Keeps every child button non-interactable while the tutorial or an explanation plays, and turns
 * them back on afterwards. At start the tutorial plays only when condition "_[0]" evaluates false,
 * and the operation then records it as seen. After that, FirstSelected receives the default
 * selection.
 */
using UnityEngine;
using System.Collections;

public class GnomesMinigameController : MonoBehaviour {

	UnityEngine.UI.Selectable[] AllButtons;
	public UnityEngine.UI.Selectable FirstSelected;

	void Start () {
		// Gathered once in Start, so only buttons present at that moment are toggled.
		AllButtons = this.GetComponentsInChildren<UnityEngine.UI.Button>();
		EnableButtons(false);
		StartCoroutine(InitGame());		
	}

	public void StartTutorial() {
		StartCoroutine(StartExplanation());
	}

	IEnumerator StartExplanation ()
	{
		EnableButtons(false);
		yield return StartCoroutine (SingletonBehaviour<TutorialController>.Instance.StartExplanation ());
		EnableButtons(true);
	}

	IEnumerator InitGame() {
		if (!Evaluator.EvalConditions("_[0]", 1)) {
			yield return StartCoroutine (SingletonBehaviour<TutorialController>.Instance.StartTutorial ());
			Evaluator.EvalOperation("_[0]=1", 1);
		}
		EnableButtons(true);

		EventSystemDefaultSelection.Evaluate(FirstSelected.gameObject);
	}

	void EnableButtons(bool value) {
		foreach(var button in AllButtons) {
			button.interactable = value;
		}
	}
}
