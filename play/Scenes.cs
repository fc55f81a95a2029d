using UnityEngine;

// The scene builders by name: each makes what the Unity scene would hold.
public static partial class Scenes
{
	public static void Register()
	{
	}
}
