/*
 * The mix button toggles mixing. Starting plays the ladle and its audio, starts TimerCooking and
 * sends MixStart; stopping undoes these and sends MixEnd with the value TimerStop returns. Update
 * and Wrong also stop mixing, but they send no signal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookingMix : CookingBehaviour
{
    AudioSource audioSource;
    public StartItweenOnLoad ladle;

    bool waitForMix = false;

    protected override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    public void Handle()
    {
        if (Menu.Mixing)
        {
            DisableMix();
        }
        else
        {
            EnableMix();
        }        
    }

    /// <summary>
    /// sendSignal is false when the stop does not come from a player click (Update or Wrong), so no
    /// MixEnd is reported in that case.
    /// </summary>
    void DisableMix(bool sendSignal = true)
    {
        ladle.Stop();
        audioSource.Stop();
        Menu.Mixing = false;
        int time = SingletonBehaviour<TimerCooking>.Instance.TimerStop();
        if (sendSignal)
        {
            SprigganGameController.InputSignal signal = new SprigganGameController.InputSignal(this, SprigganGameController.Inputs.MixEnd, time);
            Game.SendSignal(signal);
        }
    }

    void EnableMix()
    {
        ladle.Play();
        audioSource.Play();

        Menu.Mixing = true;
        SingletonBehaviour<TimerCooking>.Instance.TimerStart();
        SprigganGameController.InputSignal signal = new SprigganGameController.InputSignal(this, SprigganGameController.Inputs.MixStart);
        Game.SendSignal(signal);

    }

    public override void Update()
    {
        base.Update();

        // waitForMix records that StateMixEnd was seen; on the first frame after the state
        // changes, mixing is stopped once and the flag is cleared.
        if (Game.State.GetType() == typeof(SprigganGameController.StateMixEnd))
            waitForMix = true;
        else if (waitForMix)
        {
            DisableMix(false);
            waitForMix = false;
        }
    }

    public override void Wrong()
    {
        base.Wrong();
        DisableMix(false);
    }
}
