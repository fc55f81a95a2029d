using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes map. The loading runs on Globals, so it goes on when the caller's object goes with the
/// old scene.
/// </summary>
public static class TeleportManager
{
	private static Params lastParams = new Params();


	/// <summary>
	/// A parameter of the last teleport, default when it had none.
	/// </summary>
	public static T Param<T>(string name)
	{
		return lastParams.Get<T>(name);
	}

	/// <summary>
	/// The state holds while the map loads (TELEPORTING unless given), then it is NONE. A
	/// spawnPosition parameter places the player.
	/// </summary>
	public static IEnumerator Teleport(string map, Params parameters = null, Interpreter.STATE state = Interpreter.STATE.TELEPORTING)
	{
		Global<Interpreter>.Instance.State = state;
		lastParams = parameters ?? new Params();
		yield return Global<Globals>.Instance.StartCoroutine(Load(map));
	}

	/// <summary>
	/// Changes map without parameters, keeping the state until it has loaded.
	/// </summary>
	public static IEnumerator LightTeleport(string map)
	{
		lastParams = new Params();
		yield return Global<Globals>.Instance.StartCoroutine(Load(map));
	}

	static IEnumerator Load(string map)
	{
		// The scene loads at the end of the frame; the player is placed as soon as it is built.
		bool loaded = false;
		void OnLoaded(Scene from, Scene to)
		{
			SceneManager.activeSceneChanged -= OnLoaded;
			loaded = true;
			PlacePlayer();
		}
		SceneManager.activeSceneChanged += OnLoaded;
		SceneManager.LoadScene(map);
		while (!loaded)
			yield return null;
		Global<Interpreter>.Instance.State = Interpreter.STATE.NONE;
	}

	static void PlacePlayer()
	{
		if (!lastParams.ContainsKey("spawnPosition")) return;
		var player = Globals.Player;
		if (player == null) return;
		Vector2 spawn = lastParams.Get<Vector2>("spawnPosition");
		player.transform.position = new Vector3(spawn.x, spawn.y, player.transform.position.z);
	}
}
