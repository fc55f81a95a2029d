/*
 * Builds the hint text for the gnome mini-game at start. It begins with the translated title, then
 * adds one translated hint, after a blank line, for each interpreter switch among 310, 311, 312
 * and 314 that equals 1. When none is set, an italic fallback line is added instead. The result
 * replaces the text of the Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TranslationManager))]
public class GnomeMinigameHints : MonoBehaviour {
	TranslationManager _translation;
	public TranslationManager Translation
	{
		get
		{
			// Fetches the required TranslationManager on first access and caches it. Unity's bool
			// conversion treats a destroyed component as false, so it is fetched again in that
			// case.
			return _translation ? _translation : _translation = GetComponent<TranslationManager>();
		}
	}

	void Start() {
		bool show = false;
		string result = Translation.String["title"];
		if (Global<Interpreter>.Instance.GetSwitch(310) == 1)
		{
			result += "\n\n" + Translation.String["roof"];
			show = true;
		}
		if (Global<Interpreter>.Instance.GetSwitch(311) == 1)
		{
			result += "\n\n" + Translation.String["floor"];
			show = true;
		}
		if (Global<Interpreter>.Instance.GetSwitch(312) == 1)
		{
			result += "\n\n" + Translation.String["chimney"];
			show=true;
		}
		if (Global<Interpreter>.Instance.GetSwitch(314) == 1)
		{
			result += "\n\n" + Translation.String["wall"];
			show=true;
		}
		if (!show)
		{
			result += "\n<i>" + Translation.String["no_string"] + "</i>";
		}
		GetComponent<Text>().text = result;

	}
}
