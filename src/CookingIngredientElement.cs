/*
 * An ingredient button. A click sends an Ingredient signal carrying id to the game controller and
 * schedules a pluf animation and sound for 0.1 s later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CookingIngredientElement : CookingBehaviour
{
    public int id;
    public Animator PlufAnimator;

    IEnumerator timeout;

    public void Handle()
    {
        timeout = Globals.SetTimeOut(() =>
        {
            PlufAnimator.Play("Pluf");
            GlobalBehaviour<MusicManager>.Instance.PlaySound("pluf");
        }, 0.1f);

        SprigganGameController.InputSignal signal = new SprigganGameController.InputSignal(this, SprigganGameController.Inputs.Ingredient, id);
        Game.SendSignal(signal);
    }

    public override void Wrong()
    {
        // If Wrong arrives within those 0.1 s, the pending pluf is cancelled and only the buzzer
        // blink plays.
        if (timeout != null)
        {
            Globals.CancelTimeOut(timeout);
            timeout = null;
        }
        base.Wrong();
    }
}
