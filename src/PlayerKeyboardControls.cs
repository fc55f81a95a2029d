/*
 * Moves the player directly by the input axis while it is in KeyboardControl state, and sets its
 * speed to 1, or to 0 when a step is blocked at the edge of the navigation area.
 */
using UnityEngine;

public class PlayerKeyboardControls : MonoBehaviour {

    PlayerController player;

    bool keyboardValueSet = false;
    Vector3 oldPosition;
    Vector3 oldDeltaMovement;

    void Start()
    {
		// Checked once at start; a later change of the keyboard setting does not enable or disable
		// this component.
		enabled = IControl.KeyboardEnabled;
        player = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update () 
    {
        if (player.State == PlayerController.StateMachine.KeyboardControl)
        {
            var deltaMovement = (Vector3)(player.InputAxis * (player.MoveSpeed * Time.deltaTime));
            var navigation = player.agent.polyNav;
            var worldPos = (Vector2)transform.position;
            transform.position += deltaMovement;
            if (!navigation.PointIsValid(transform.position))
            {
                var closerNavigationPoint = navigation.GetCloserEdgePoint(transform.position);
                // Blocked only when the nearest edge point is within the step length divided by √8
                // of the start; e.g. a 0.8 step reverts if the edge is closer than about 0.28,
                // otherwise the off-area position stays.
                if ((closerNavigationPoint - worldPos).sqrMagnitude < deltaMovement.sqrMagnitude/8f)
                {
                    player.ActualSpeed = 0f;
                    transform.position = worldPos;
                }
                else
                    player.ActualSpeed = 1f;
            }
            else
                player.ActualSpeed = 1f;
        }
    }
}
