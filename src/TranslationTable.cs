using System;
using System.Collections.Generic;

/// <summary>
/// A parsed translation table: a header row "key, language..." and one row per key, tab-separated.
/// A literal \n in a text stands for a line break.
/// </summary>
public class TranslationTable
{
	public string[] Languages { get; private set; }

	readonly List<string> keys = new List<string>();
	readonly Dictionary<string, string[]> rows = new Dictionary<string, string[]>();

	public TranslationTable(string text)
	{
		Languages = new string[0];
		if (string.IsNullOrEmpty(text))
			return;

		bool header = true;
		foreach (var rawLine in text.Split('\n'))
		{
			var line = rawLine.TrimEnd('\r');
			if (line.Trim().Length == 0)
				continue;
			var cells = line.Split('\t');
			if (header)
			{
				Languages = new string[cells.Length - 1];
				for (int i = 1; i < cells.Length; i++)
					Languages[i - 1] = cells[i].Trim();
				header = false;
				continue;
			}
			var key = cells[0].Trim();
			var texts = new string[Languages.Length];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = i + 1 < cells.Length ? cells[i + 1].Replace("\\n", "\n") : string.Empty;
			if (!rows.ContainsKey(key))
				keys.Add(key);
			rows[key] = texts;
		}
	}

	public int Count { get { return keys.Count; } }

	public bool ContainsKey(string key)
	{
		return key != null && rows.ContainsKey(key);
	}

	/// <summary>
	/// The text in that language; an empty or missing cell falls back to the first language, and an
	/// unknown key gives the key itself.
	/// </summary>
	public string Get(string key, string language)
	{
		string[] texts;
		if (key == null || !rows.TryGetValue(key, out texts))
			return key;
		return Pick(texts, language);
	}

	public string GetByIndex(int index, string language)
	{
		return Pick(rows[keys[index]], language);
	}

	string Pick(string[] texts, string language)
	{
		int column = Array.IndexOf(Languages, language);
		if (column >= 0 && !string.IsNullOrEmpty(texts[column]))
			return texts[column];
		return texts.Length > 0 ? texts[0] : string.Empty;
	}
}
