/*
 * Runs the tutorial dialogue: after a one-second pause it asks whether to explain and offers
 * translated yes and no choices. If yes is chosen, it shows each Texts key in turn, using a
 * platform-specific translation key when one exists.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(TranslationManager))]
public class TutorialController : SingletonBehaviour<TutorialController>, ITranslatable
{
	public string[] Texts;
	
	
	
	public IEnumerator StartTutorial()
	{
		
		yield return new WaitForSeconds(1);
		
		yield return Box("TutorialQuestion", true);
		
		var positive = this.Translation("yes");
		
		// Both options start false; once the choice returns, only the entry under the translated
		// yes text is read.
		var result = new System.Collections.Generic.Dictionary<string, bool>
		{
			{ positive, false },
			{ this.Translation("no"), false},
		};
		
		
		yield return StartCoroutine(MessageFacade.Instance.SetChoice(result));
		
		if(result[positive])
			yield return StartCoroutine(StartExplanation());
		
	}
	
	
	public IEnumerator StartExplanation()
	{
		foreach (var text in Texts)
		{
			var textForPlatform = TranslationByPlatform(this.Translation(), text);
			yield return Box(textForPlatform);
		}
	}


	public static string TranslationByPlatform(TranslationManager translation, string key)
	{
		// Touch variants win over keyboard and mouse ones whatever the input flags are; for key
		// "Move" with "MoveTouch" present, the result is "MoveTouch".
		if(translation.ContainsKey(key + "Touch"))
			return key + "Touch";
		
		if(IControl.KeyboardEnabled && translation.ContainsKey(key + "Keyboard"))
			return key + "Keyboard";
		
		if(IControl.MouseEnabled && translation.ContainsKey(key + "Mouse"))
			return key + "Mouse";

		return key;
	}

	private Coroutine Box(string key, bool keep = false)
	{
		// Kept boxes get autoclose 0, others WAIT_FOR_KEYS.
		return StartCoroutine(MessageFacade.Instance.SetInfoBox(this.Translation(key), Params.Put("tutorial", true, "keep", keep, "autoclose", keep ? 0 : MessageFacade.WAIT_FOR_KEYS)));
	}

	T ITranslatable.GetComponent<T>()
	{
		return GetComponent<T>();
	}
}
