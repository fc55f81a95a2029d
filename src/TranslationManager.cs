using UnityEngine;

/// <summary>
/// This object's texts, read from a tab-separated table: a header "key, language..." then one row
/// per key.
/// </summary>
public class TranslationManager : MonoBehaviour
{
	public const string DefaultLanguage = "en";

	public TextAsset Table;

	TranslationTable table;
	TextAsset parsedAsset;

	/// <summary>
	/// The player's language as LanguageSwitcher saved it, English until one is chosen.
	/// </summary>
	public static string CurrentLanguage
	{
		get { return PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : DefaultLanguage; }
	}

	// Parsed on first use, since the asset may be set after the component is added.
	TranslationTable Parsed
	{
		get
		{
			if (table == null || parsedAsset != Table)
			{
				table = new TranslationTable(Table != null ? Table.text : null);
				parsedAsset = Table;
			}
			return table;
		}
	}

	public string[] Languages { get { return Parsed.Languages; } }

	public bool ContainsKey(string key)
	{
		return Parsed.ContainsKey(key);
	}

	/// <summary>
	/// The key's text in the current language; an unknown key gives the key itself.
	/// </summary>
	public string this[string key]
	{
		get { return Parsed.Get(key, CurrentLanguage); }
	}

	public KeyIndexer String { get { return new KeyIndexer(this); } }

	public RowIndexer StringByIndex { get { return new RowIndexer(this); } }

	public class KeyIndexer
	{
		readonly TranslationManager owner;
		public KeyIndexer(TranslationManager owner) { this.owner = owner; }
		public string this[string key] { get { return owner[key]; } }
	}

	/// <summary>
	/// Texts by row, in the table's order (0 is the first row after the header).
	/// </summary>
	public class RowIndexer
	{
		readonly TranslationManager owner;
		public RowIndexer(TranslationManager owner) { this.owner = owner; }
		public string this[int index] { get { return owner.Parsed.GetByIndex(index, CurrentLanguage); } }
	}
}
