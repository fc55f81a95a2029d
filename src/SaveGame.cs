using UnityEngine;
using MimeDex.SaveStorage;

/// <summary>
/// A saved game: the player's state and the story's state, stored under the slot's name.
/// </summary>
public class SaveGame
{
	/// <summary>
	/// The slot in play, null before one is chosen.
	/// </summary>
	public static string Current;

	private static readonly ISaveStrategy strategy = new PlayerPrefsSaveStrategy(new XmlSerializer());

	public PlayerState.PlayerData player_data;
	public Interpreter.InterpreterData map_data;


	public static bool Exists(string slot)
	{
		return !string.IsNullOrEmpty(slot) && strategy.Exists(slot);
	}

	public static SaveGame Load(string slot)
	{
		return strategy.Load<SaveGame>(slot);
	}

	public static void Save(string slot)
	{
		if (string.IsNullOrEmpty(slot))
		{
			Debug.LogWarning("No save slot chosen, the game is not saved");
			return;
		}

		var savegame = new SaveGame();
		savegame.player_data = Global<PlayerState>.Instance.GetData();
		savegame.map_data = Global<Interpreter>.Instance.GetData();
		strategy.Save(savegame, slot);
	}

	public static void Delete(string slot)
	{
		strategy.Delete(slot);
	}
}
