/*
 * Picks the next line for the current item's default message and shows it as player dialogue.
 * Progress is kept in interpreter variable V[item+200].
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (TranslationManager))]
public class DefaultItemDialoguesProvider : MonoBehaviour, ITranslatable {

	public IEnumerator StandardItemMessage() {
		
		string counterVariable = (Global<Interpreter>.Instance.GetItem() + 200).ToString();
		string currentItemID = Global<Interpreter>.Instance.GetItem().ToString();
		
		// Values 1 to 100 select item-specific keys and values above 100 select generic keys.
		// Example for item 5 with keys DefaultItem5_1 and _2: V[205] goes 0→1→2. Then _3 is
		// missing, so V is set to 101 and DefaultGeneric1 is shown. After that V[205] steps
		// through the generic keys until one is missing, then returns to DefaultItem5_1.
		int dialogueCounter = Evaluator.EvalMember("V["+counterVariable+"]") + 1;
		string currentKey;
		if (dialogueCounter > 100) {
			currentKey = "DefaultGeneric" + (dialogueCounter-100).ToString();
			
			//If we already gone through all the defined generic messages, we will create a new circular dialogue
			if (this.Translation().ContainsKey(currentKey)) {
				Evaluator.EvalOperation("V["+counterVariable+"]+=1");	
			} else {
				Evaluator.EvalOperation("V["+counterVariable+"]=1");
				currentKey = "DefaultItem"+currentItemID+"_1";
			}
		} else {
			currentKey = "DefaultItem"+currentItemID+"_"+dialogueCounter;
			if (this.Translation().ContainsKey(currentKey))
				Evaluator.EvalOperation("V["+counterVariable+"]+=1");
			else {
				Evaluator.EvalOperation ("V["+counterVariable+"]=101");
				currentKey = "DefaultGeneric1";
			}
		}
		
		string localizedLine = this.Translation(currentKey);
		yield return StartCoroutine(MessageFacade.Instance.SetDialogue(Globals.PlayerSprite, localizedLine, false, true));
	}
}
