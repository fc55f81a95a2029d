using UnityEngine;

public class CookingFire : CookingBehaviour
{
    /// <summary>
    /// Lights the fire and tells the game.
    /// </summary>
    public void Handle()
    {
        Menu.TurnFireOn();
        SprigganGameController.InputSignal signal = new SprigganGameController.InputSignal(this, SprigganGameController.Inputs.FireOn);
        Game.SendSignal(signal);
    }
}
