using UnityEngine;
using MimeDex.SaveStorage;

/// <summary>
/// Keeps each save as serialized text in PlayerPrefs, under the save's name as key.
/// </summary>
public class PlayerPrefsSaveStrategy : ISaveStrategy
{
	private readonly ISerializer serializer;

	public PlayerPrefsSaveStrategy(ISerializer serializer)
	{
		this.serializer = serializer;
	}

	public void Delete(string filename)
	{
		PlayerPrefs.DeleteKey(filename);
		PlayerPrefs.Save();
	}

	public void Save<T>(T savegame, string filename)
	{
		PlayerPrefs.SetString(filename, serializer.Serialize(savegame));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Default when there is no such save; throws when the text is not a T.
	/// </summary>
	public T Load<T>(string filename)
	{
		if (!Exists(filename))
			return default(T);
		return serializer.Deserialize<T>(PlayerPrefs.GetString(filename));
	}

	public bool Exists(string filename)
	{
		return PlayerPrefs.HasKey(filename);
	}
}
