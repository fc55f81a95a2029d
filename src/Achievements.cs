using UnityEngine;

public static class Achievements
{
	public const string KeyPrefix = "Achievement_";

	static bool Has(string name)
	{
		return PlayerPrefs.GetInt(KeyPrefix + name, 0) == 1;
	}

	/// <summary>
	/// Records the achievement and reports it, only the first time.
	/// </summary>
	public static void GiveAchievement(string name)
	{
		if (Has(name))
			return;
		PlayerPrefs.SetInt(KeyPrefix + name, 1);
		PlayerPrefs.Save();
		Debug.Log("Achievement: " + name);
	}
}
