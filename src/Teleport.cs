using System.Collections;
using UnityEngine;

/// <summary>
/// A trigger at a map's edge: the player who enters it walks on while the cover fades in, then the
/// map changes to Map (placing the player at SpawnPosition when set), or, with no Map, FinishTeleport
/// ends it in this map and the cover fades out.
/// </summary>
public class Teleport : MonoBehaviour
{
	public string Map;
	public bool UseSpawnPosition;
	public Vector2 SpawnPosition;
	public float FadeTime = 1f;

	// The walk of the base MovePlayer goes on until the cover is in.
	PlayerController walker;

	void OnTriggerEnter2D(Collider2D other)
	{
		var player = Globals.Player;
		if (player == null || other.GetComponentInParent<PlayerController>() == null) return;
		if (Global<Interpreter>.Instance.State == Interpreter.STATE.TELEPORTING) return;

		var controller = player.GetComponent<PlayerController>();
		Vector3 direction = controller.agent.movingDirection;
		if (direction == Vector3.zero)
			direction = ((Vector2)(transform.position - player.transform.position)).normalized;
		StartCoroutine(Run(direction));
	}

	IEnumerator Run(Vector3 direction)
	{
		var interpreter = Global<Interpreter>.Instance;
		interpreter.State = Interpreter.STATE.TELEPORTING;
		yield return StartCoroutine(MovePlayer(direction));
		if (Cover.Instance != null)
			yield return StartCoroutine(Cover.Instance.FadeIn(FadeTime));
		StopWalking();

		if (!string.IsNullOrEmpty(Map))
		{
			var parameters = UseSpawnPosition ? Params.Put("spawnPosition", SpawnPosition) : null;
			yield return TeleportManager.Teleport(Map, parameters);
			yield break;
		}

		yield return StartCoroutine(FinishTeleport());
		if (Cover.Instance != null)
			yield return StartCoroutine(Cover.Instance.FadeOut(FadeTime));
		interpreter.State = Interpreter.STATE.NONE;
	}

	/// <summary>
	/// The player keeps walking that way (it stops when the cover is in); returns after a frame.
	/// </summary>
	protected virtual IEnumerator MovePlayer(Vector3 direction)
	{
		var controller = Globals.Player.GetComponent<PlayerController>();
		controller.agent.Stop();
		walker = controller;
		StartCoroutine(Walk(controller, direction));
		yield return null;
	}

	IEnumerator Walk(PlayerController controller, Vector3 direction)
	{
		controller.ForcedMovement = true;
		while (walker == controller && controller != null)
		{
			controller.transform.position += direction * controller.MoveSpeed * Time.deltaTime;
			yield return null;
		}
	}

	void StopWalking()
	{
		if (walker != null)
			walker.ForcedMovement = false;
		walker = null;
	}

	/// <summary>
	/// The end of a teleport within this map, while the cover is in.
	/// </summary>
	protected virtual IEnumerator FinishTeleport()
	{
		yield return null;
	}
}
