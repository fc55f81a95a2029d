/*
 * Loads the global translation table once and answers text lookups in the current language. A
 * missing asset only logs a warning.
 */
using UnityEngine;

/// <summary>
/// The game-wide texts, from Resources/Translations/Global, in TranslationManager's current language.
/// </summary>
public class LanguageManager
{
	public const string TablePath = "Translations/Global";

	static LanguageManager instance;
	public static LanguageManager Instance
	{
		// It is made on first read, so the table loads at the first access to Instance.
		get { return instance ?? (instance = new LanguageManager()); }
	}

	readonly TranslationTable table;

	LanguageManager()
	{
		var asset = Resources.Load<TextAsset>(TablePath);
		if (asset == null)
			Debug.LogWarning("Missing translation table " + TablePath);
		table = new TranslationTable(asset != null ? asset.text : null);
	}

	public string GetText(string key)
	{
		return table.Get(key, TranslationManager.CurrentLanguage);
	}
}
