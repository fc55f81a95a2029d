/*
 * TurnFireOn sets FireState, plays a sound and clears the flag ten seconds later. Calls while the
 * flag is set are ignored, so the delay is never extended. The other two flags are plain
 * properties.
 */
using UnityEngine;

public class SprigganMenuController : SingletonBehaviour<SprigganMenuController>
{
    public bool FireState { get; private set; }

    public void TurnFireOn()
    {
        if (FireState) return;
        FireState = true;
        GlobalBehaviour<MusicManager>.Instance.PlaySound("fire_up");
        Invoke("ResetFire", 10f);
    }

    void ResetFire()
    {
        FireState = false;
    }

    public bool SubMenuIngredient
    {
        get;
        set;
    }

    public bool Mixing
    {
        get;
        set;
    }

}
