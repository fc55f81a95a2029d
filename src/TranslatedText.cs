using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of Key from the TranslationManager on this object or above it, in the language
/// chosen when the scene starts.
/// </summary>
[RequireComponent(typeof(Text))]
public class TranslatedText : MonoBehaviour
{
	public string Key;

	void Start()
	{
		GetComponent<Text>().text = GetComponentInParent<TranslationManager>()[Key];
	}
}
