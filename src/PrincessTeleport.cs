/*
 * Replaces the player's teleport movement with a background walk. MovePlayer stops the agent,
 * faces the player right and starts walking toward goal, then returns after one frame without
 * waiting. ForcedMovement stays on while the agent has a path. FinishTeleport places the player at
 * arrive, keeping z, then waits 30 frames before returning the interpreter to NONE.
 */
using UnityEngine;
using System.Collections;

public class PrincessTeleport : Teleport {
	public Vector2 goal;
	public Vector2 arrive;

	protected override IEnumerator FinishTeleport() {
		Globals.Player.transform.position = new Vector3 (arrive.x, arrive.y, Globals.Player.transform.position.z);
		for(int i = 0; i < 30; i++)
		{ yield return false; }
		Global<Interpreter>.Instance.State = Interpreter.STATE.NONE;
	}

	protected override IEnumerator MovePlayer(Vector3 direction)
	{
		var controller = Globals.Player.GetComponent<PlayerController>();
		controller.agent.Stop();
		controller.FlipLeft(false);
		StartCoroutine(MoveInBackground(goal));
		yield return false;
	}

	IEnumerator MoveInBackground(Vector2 goal)
	{
		var controller = Globals.Player.GetComponent<PlayerController>();
		controller.ForcedMovement = true;
		controller.agent.SetDestination(goal);
		while (controller.agent.hasPath)
			yield return false;

		controller.ForcedMovement = false;
	}
}
