/*
 * Replaces the base teleport steps: MovePlayer starts a background walk to goal and returns after
 * one frame without waiting for it, and FinishTeleport later snaps the player to arrive and, 30
 * frames on, sets the interpreter state to NONE.
 */
using UnityEngine;
using System.Collections;

public class CastleTeleport : Teleport
{
    public Vector2 goal;
    public Vector2 arrive;

    protected override IEnumerator FinishTeleport()
    {
        // Keeps the player's current z, so only x and y come from arrive.
        Globals.Player.transform.position = new Vector3(arrive.x, arrive.y, Globals.Player.transform.position.z);
        for (int i = 0; i < 30; i++)
            yield return 0;

        Global<Interpreter>.Instance.State = Interpreter.STATE.NONE;
    }

    protected override IEnumerator MovePlayer(Vector3 direction)
    {
        var controller = Globals.Player.GetComponent<PlayerController>();
        controller.agent.Stop();
        controller.FlipLeft(false);
        StartCoroutine(MoveInBackground(this.goal));
        yield return 0;
    }

    IEnumerator MoveInBackground(Vector2 goal)
    {
        var controller = Globals.Player.GetComponent<PlayerController>();

        controller.ForcedMovement = true;
        controller.agent.SetDestination(goal);

        Vector3 initialScale = Globals.Player.transform.localScale;
        float scale = 1f;
        while (controller.agent.hasPath)
        {
            Globals.Player.transform.localScale = initialScale * scale;
            // Shrinks by 1% per frame while the path lasts; after 100 frames the scale is about
            // 0.37 of the start, and nothing here restores it.
            scale *= 0.99f;
            yield return 0;
        }
        controller.ForcedMovement = false;
    }
}
