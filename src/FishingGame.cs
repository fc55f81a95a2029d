/*
 * Runs the fishing minigame as a tug-of-war between the player's pull and the fish's strength.
 * Start resets the gauges and plays an optional tutorial that then starts a round. Each frame
 * Update dispatches on State: Fishing and Fatigued move Energy and Fatigue, and UpdateView shows
 * them on the cursor and bar. When Energy passes +LIMIT or -LIMIT, CheckFishState starts the
 * capture or escape coroutine, which drives the Fisherman animations and ends in Retry. Retry
 * either resets everything for a new round or teleports away.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(TranslationManager))]
public class FishingGame : SingletonBehaviour<FishingGame>, ITranslatable {

    /// <summary>
    /// Bound for both gauges: Energy runs from -LIMIT (escape) to +LIMIT (capture) and Fatigue from
    /// 0 to LIMIT (forced rest).
    /// </summary>
    const float LIMIT = 100;

    [Header("Fish Cursor Info")]
    public SpriteRenderer FishCursor;
    [Range(0, 1f)]
    public float MaxHue;

    [Header("Bars")]
    public GameObject fishBar;
    public GameObject fatigueBar;

    /// <summary>
    /// Update has no case for Captured or Escaped, so once a round ends no gauge changes and
    /// CheckFishState is not reached again.
    /// </summary>
    StateMachine State;

    public float FatigueConsumption = 1f;
    public float PlayerStrength = 1f;
    float Fatigue;
    float Energy;

    /// <summary>
    /// Time.time stamps of the last release (or round start) and the last press; their deltas feed
    /// StrengthFormula and the fish's extra pull.
    /// </summary>
    float fishEscapeTime;
    float fishPullingTime;

    bool fisherPulling;

    Animator _drop;
    SpriteRenderer _fatigueBar;

	void Start () {
        ResetStats();
        StartCoroutine(StartTutorial());
	}

    void ResetStats() {
        Fatigue = 0;
        Energy = 0;
        fishEscapeTime = 0f;
        fishPullingTime = 0;
        fisherPulling = false;
        State = StateMachine.Idle;
        FatigueBar.material.color = Color.blue;
        Drop.SetBool("pulling", false);

    }

    IEnumerator StartTutorial() {
        yield return new WaitForSeconds(1f);
        yield return Box("tutorial1", true );

        // The choice coroutine gets answer texts mapped to false and the "yes" entry is read after
        // it finishes.
        var result = new Dictionary<string, bool>();
        var positive = this.Translation("yes");
        result[positive] = false;
        result[this.Translation("no")] = false;
        yield return StartCoroutine(SingletonBehaviour<MessageFacade>.Instance.SetChoice(result));
        if (result[positive]) {
            yield return Box("tutorial2");
            yield return Box("tutorial3");
            yield return Box("tutorial4");
            yield return Box("tutorial5");
            yield return Box("tutorial6");
            yield return Box("tutorial7");
        }

        StartCoroutine(StartFishing());
    }

    /// <summary>
    /// Translates a platform-specific variant of the key and returns the running info-box
    /// coroutine, so callers can yield until the box finishes.
    /// </summary>
    Coroutine Box(string key, bool keep = false) {
        var platformKey = TutorialController.TranslationByPlatform(this.Translation(), key);
        // Kept boxes use autoclose 0 and others WAIT_FOR_KEYS, passed straight to the message facade.
        return StartCoroutine( SingletonBehaviour<MessageFacade>.Instance.SetInfoBox(this.Translation(platformKey), Params.Put("tutorial", true, "keep", keep, "autoclose", keep ? 0f : MessageFacade.WAIT_FOR_KEYS ) ) );
    }

    /// <summary>
    /// After two seconds, either casts and enters Fishing with the escape clock started, or, when
    /// the fish has no items left, shows a message and teleports away.
    /// </summary>
    IEnumerator StartFishing() {
        yield return new WaitForSeconds(2f);
        if (SingletonBehaviour<Fish>.Instance.HasMoreItems()) {
            yield return StartCoroutine(SingletonBehaviour<Fisherman>.Instance.StartFishing());
            SingletonBehaviour<Fisherman>.Instance.PlayerFishingIdle();
            State = StateMachine.Fishing;
            fishEscapeTime = Time.time;
        } else {
            yield return Box("no_fish");
            yield return StartCoroutine(Global<Globals>.Instance.Teleport("Mermen"));
        }
	}
	
	void Update () {
        // Hue shift is cleared every frame and only set again by UpdateFisherStrength while
        // pulling, so the cursor tint shows only during a pull.
        FishCursor.material.SetFloat("_HueShift", 0);
        switch (State) {
            case StateMachine.Idle:
                UpdateIdle();
                break;
            case StateMachine.Fishing:
                UpdateFishing();
                break;
            case StateMachine.Fatigued:
                UpdateFatigue();
                break;
            
        }
	
        UpdateView();
	}

    void UpdateIdle() {
    }

    void UpdateFatigue() {
        // The player cannot pull while fatigued: from 100 with consumption 1, fatigue drains in
        // about 100 frames (1.7 s at 60 fps) while the fish keeps pulling Energy down and the bar
        // flashes.
        Fatigue -= FatigueConsumption * 1f * TimeScale;
        FatigueBar.material.color = Color.Lerp(Color.blue, new Color(0.5f, 0f, 0f) , (1 + Mathf.Sin(Time.time * 10f)) * 0.5f);
        UpdateFishStrength();

        if (Fatigue <= 0) {
            FatigueBar.material.color = Color.blue;
            Fatigue = 0f;
            State = StateMachine.Fishing;
            Drop.SetBool("pulling", false);
        }

        CheckFishState();
    }

    void UpdateFishing() {
        // Press starts a pull and restarts the pull clock; release restarts the escape clock, so
        // the fish's extra pull ramps up again from zero.
        if (IControl.GetButtonDown("Submit") || IControl.GetMouseButtonDown(0)) {
            fisherPulling = true;
            fishPullingTime = Time.time;
            SingletonBehaviour<Fisherman>.Instance.PlayerPulling();
        } else if (IControl.GetButtonUp("Submit") || IControl.GetMouseButtonUp(0)) {
            fisherPulling = false;
            fishEscapeTime = Time.time;
            SingletonBehaviour<Fisherman>.Instance.PlayerFishingIdle();
            Drop.SetBool("pulling", false);
        } 

        UpdateFisherStrength();
        UpdateFishStrength();
        
        // At the cap the pull is cancelled and the game enters Fatigued until Fatigue reaches 0;
        // above 30 the drop animation warns of strain.
        if (Fatigue >= LIMIT) {
            Fatigue = LIMIT;
            SingletonBehaviour<Fisherman>.Instance.PlayerFishingIdle();
            Drop.SetBool("pulling", true);
            State = StateMachine.Fatigued;
            fisherPulling = false;
            fishEscapeTime = Time.time;
        } else if (Fatigue > 30) {
            Drop.SetBool("pulling", true);
        } else {
            Drop.SetBool("pulling", false);
        }

        CheckFishState();
    }

    void UpdateView() {
        // Fatigue is clamped here every frame, Energy is not. Example: Energy 50 puts the cursor
        // 2.75 units left; Fatigue 30 scales the bar to 0.7.
        Fatigue = Mathf.Clamp(Fatigue, 0, LIMIT);
        FishCursor.transform.localPosition = Vector3.left * (Energy / LIMIT * 5.5f);
        fatigueBar.transform.localScale = new Vector3(1, (LIMIT - Fatigue) / LIMIT, 1);
    }

    void UpdateFisherStrength() {
        if (fisherPulling) {
            // Gain per 60 fps frame is StrengthFormula(time since press) times PlayerStrength;
            // with consumption 1, holding reaches the fatigue cap in about 100 frames. The hue
            // ramps as 2t³ and reaches MaxHue at about 0.79 s.
            Energy += StrengthFormula(DeltaPullingTime) * PlayerStrength * TimeScale;
            Fatigue += FatigueConsumption * TimeScale;
            var t = Mathf.Clamp01(Mathf.Pow(DeltaPullingTime, 3f) * 2f);
            FishCursor.material.SetFloat("_HueShift", t * MaxHue);
        } else if (Fatigue > 0) {
            // Released, fatigue recovers 2.5 times faster than it builds.
            Fatigue -= FatigueConsumption * 2.5f * TimeScale;
        }
    }

    float TimeScale {
        get {
            // Frame-rate normalizer: 1 at 60 fps (1/60 ≈ 0.016666668 s), 2 at 30 fps, so every
            // per-frame amount is tuned for 60 fps.
            return Time.deltaTime / 0.016666668f;
        }
    }

    void UpdateFishStrength() {
        // The fish always pulls with StrengthFormula times Difficulty; while the player is not
        // pulling it adds up to one more Difficulty, ramping in from 1 to 2 s after release (at
        // 1.5 s the extra is 0.5).
        Energy -= StrengthFormula(DeltaEscapingTime) * FishStrength * TimeScale;
        if (!fisherPulling) {
            Energy -= Mathf.Clamp01(DeltaEscapingTime - 1) * FishStrength * TimeScale;
        }
    }

    void CheckFishState() {
        // Only one branch can fire, and leaving Fishing or Fatigued keeps the outcome coroutine
        // from starting twice.
        if (Energy < -LIMIT) {
            State = StateMachine.Escaped;
            Drop.SetBool("pulling", false);
            StartCoroutine(FishEscaped());
        } else if (Energy > LIMIT) {
            State = StateMachine.Captured;
            StartCoroutine(FishCaptured());
        }
    }

    IEnumerator FishEscaped() {
        // The fisherman's looping animations are stopped before its escape sequence, and NextItem
        // runs only after that sequence finishes.
        SingletonBehaviour<Fisherman>.Instance.StopAllCoroutines();
        yield return StartCoroutine(SingletonBehaviour<Fisherman>.Instance.FishEscaped());
        SingletonBehaviour<Fish>.Instance.NextItem();
        yield return Box("escaped");
        yield return StartCoroutine(SingletonBehaviour<Cover>.Instance.FadeIn(0.5f, true));
        yield return StartCoroutine(Retry());
    }

    IEnumerator FishCaptured() {
        SingletonBehaviour<Fisherman>.Instance.StopAllCoroutines();
        yield return StartCoroutine(SingletonBehaviour<Fisherman>.Instance.FishCaptured());
        var item = SingletonBehaviour<Fish>.Instance.Capture();
        // Key 10 gets an extra box first; %s in the translated "obtained" text is replaced by the
        // item's Value.
        if(item.Key == 10)
            yield return Box("shark");
        var obtainedMessage = this.Translation("obtained").Replace("%s", item.Value);
        yield return StartCoroutine(SingletonBehaviour<MessageFacade>.Instance.SetInfoBox(obtainedMessage));
        yield return StartCoroutine(Retry());
    }

    /// <summary>
    /// On "yes" the gauges, fisherman and fish are reset before the cover fades out and a new round
    /// starts; otherwise the loading canvas is shown and the scene is teleported.
    /// </summary>
    IEnumerator Retry() {
        yield return Box("retry", true);

        var result = new Dictionary<string, bool>();
        var positive = this.Translation("yes");
        result[positive] = false;
        result[this.Translation("no")] = false;
        yield return StartCoroutine(SingletonBehaviour<MessageFacade>.Instance.SetChoice(result));
        if (result[positive]) {
            ResetStats();
            SingletonBehaviour<Fisherman>.Instance.ResetAnimation();
            SingletonBehaviour<Fish>.Instance.Reset();
            yield return StartCoroutine(SingletonBehaviour<Cover>.Instance.FadeOut(0.5f, true));
            StartCoroutine(StartFishing());
        } else {
            GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
            yield return Global<Globals>.Instance.InstantTeleport("Mermen");
        }

    }

    float FishStrength {
        get {
            return SingletonBehaviour<Fish>.Instance.Difficulty;
        }
    }

    float StrengthFormula(float time) {
        // Oscillates between 0.6 and 1.0 with period 2π/5 ≈ 1.26 s; at time 0 it is 0.8.
        return (1 + Mathf.Sin(time * 5f)) * 0.2f + 0.6f;
    }

    float DeltaPullingTime {
        get { return Time.time - fishPullingTime; }
    }

    float DeltaEscapingTime { 
        get { return Time.time - fishEscapeTime; }
    }

    Animator Drop {
        get {
            // Looked up by name on first use, then cached.
            return _drop ?? (_drop = GameObject.Find("Drop").GetComponent<Animator>());
        }
    }

    SpriteRenderer FatigueBar {
        get {
            return _fatigueBar ?? (_fatigueBar = GameObject.Find("bar").GetComponent<SpriteRenderer>());
        }
    }

    #region ITranslatable implementation

    /// <summary>
    /// Explicit ITranslatable member that forwards to Component.GetComponent.
    /// </summary>
    T ITranslatable.GetComponent<T>() {
        return base.GetComponent<T>();
    }

    #endregion
    
    enum StateMachine {
        Idle, Fishing, Fatigued, Captured, Escaped
    }
}
