/// <summary>
/// Saved as an int in PlayerPrefs "Difficulty".
/// </summary>
public enum GameDifficulty
{
	Easy = 0,
	Hard = 1
}
