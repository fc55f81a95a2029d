/*
 * Animates the fisherman's rope and the object named "anchor" with iTween tweens run from
 * coroutines. Start records the rope vertex positions and turns two sets of transforms into
 * position arrays. Casting, capture and escape sequences tween the three rope vertexes to points
 * 1–3 of those paths, and ResetAnimation puts them back. The idle and pulling loops rotate the
 * anchor back and forth without end. animationID stops a repeated request for the running loop
 * from restarting it, and switching loops first stops every coroutine and tween. Editor gizmos
 * draw the paths with numbered points.
 */
using UnityEngine;
using System.Collections;

public class Fisherman : SingletonBehaviour<Fisherman> {

    /// <summary>
    /// Rope vertex world positions recorded in Start; ResetAnimation and FishEscaped return the
    /// vertexes to these, so Start must have run first.
    /// </summary>
    Vector3[] startingPosition;

    public bool ShowPath1;
    public Transform[] points;
    public bool ShowPath2;
    public Transform[] points2;
    Vector3[] path2;
    public bool ShowPath3;
    public Transform[] points3;
    Vector3[] path3;

    GameObject _anchor;

    public GameObject[] ropeVertexes = new GameObject[3];
    
    /// <summary>
    /// Current looping anchor animation: -1 none, 0 idle, 1 pulling; the mode setters return early
    /// when asked for the mode already running.
    /// </summary>
    private int animationID = -1;
	
	void Start () {
        // Paths are captured once here, so moving the point transforms afterwards changes the
        // gizmos but not where the rope tweens go.
        path2 = TransformToPath(points2);
        path3 = TransformToPath(points3);
        startingPosition = new Vector3[ropeVertexes.Length];
        for (var i = 0; i < ropeVertexes.Length; ++i)
            startingPosition[i] = ropeVertexes[i].transform.position;
	}

    public void ResetAnimation() {
        // Clearing animationID matters: without it the next PlayerFishingIdle or PlayerPulling
        // call could hit its early return and no loop would restart.
        StopAllCoroutines();
        iTween.Stop();
        animationID = -1;
        SingletonBehaviour<Fish>.Instance.transform.rotation = Quaternion.identity;
        Anchor.transform.rotation = Quaternion.identity;
        for (var i = 0; i < ropeVertexes.Length; ++i)
            ropeVertexes[i].transform.position = startingPosition[i];
    }

    Vector3[] TransformToPath(Transform[] points) {
        Vector3[] path = new Vector3[points.Length];
        for (int i = 0; i < points.Length; ++i)
            path[i] = points[i].position;

        return path;
    }

    /// <summary>
    /// Only path2 indices 1–3 are used, so points2 needs at least four entries; the one-second wait
    /// matches the tween time, so a caller yielding on this resumes as the cast ends.
    /// </summary>
    public IEnumerator StartFishing() {
        iTween.MoveTo(ropeVertexes[0], iTween.Hash("position", path2[1], "time", 1f, "easetype", "easeInOutQuad"));
        iTween.MoveTo(ropeVertexes[1], iTween.Hash("position", path2[2], "time", 1f, "easetype", "easeInOutQuad"));
        iTween.MoveTo(ropeVertexes[2], iTween.Hash("position", path2[3], "time", 1f, "easetype", "easeInOutQuad"));
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator FishCaptured() {
        GameObject splash = GameObject.Find("Splash");
        Vector3 splashInitialPosition = splash.transform.position;

        // Negative gravity makes the splash body rise; it is zeroed and moved back to its saved
        // position further down.
        splash.GetComponent<Rigidbody2D>().gravityScale = -1;

        iTween.RotateTo(Anchor, new Vector3(0, 0, 30), 0.7f);
        iTween.MoveTo(ropeVertexes[0], iTween.Hash("position", path3[1], "time", 0.7f, "easetype", "easeInOutQuad"));
        iTween.MoveTo(ropeVertexes[1], iTween.Hash("position", path3[2], "time", 0.7f, "easetype", "easeInOutQuad"));
        iTween.MoveTo(ropeVertexes[2], iTween.Hash("position", path3[3], "time", 0.7f, "easetype", "easeInOutQuad"));
        iTween.RotateTo(SingletonBehaviour<Fish>.Instance.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 40), "time", 0.7f, "easetype", "linear"));
        yield return new WaitForSeconds(0.2f);
        GlobalBehaviour<MusicManager>.Instance.PlaySound("splash");
        var originalFixedDeltaTime = Time.fixedDeltaTime;
        // Slow motion: timeScale drops by 0.05 per frame until it is at or below 0.2 (from 1,
        // about 16 frames), and fixedDeltaTime is scaled with it so physics steps keep the same
        // share of game time.
        while (Time.timeScale > 0.2f) {
            Time.timeScale -= 0.05f;
            Time.fixedDeltaTime = originalFixedDeltaTime * Time.timeScale;
            yield return 0;
        }
        yield return new WaitForSeconds(0.2f);
        splash.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        splash.GetComponent<Rigidbody2D>().gravityScale = 0;
        splash.transform.position = splashInitialPosition;

        // The fade length is multiplied by the slowed timeScale (about 0.2 here); timeScale and
        // fixedDeltaTime are restored only after the fade, so stopping this coroutine earlier
        // leaves time slowed.
        yield return StartCoroutine(SingletonBehaviour<Cover>.Instance.FadeIn(1f * Time.timeScale, true));

        Time.timeScale = 1f;
        Time.fixedDeltaTime = originalFixedDeltaTime;
    }

    /// <summary>
    /// Hides the fish sprite, swings the anchor and rope out to path3, eases the rope back to its
    /// starting positions, straightens the anchor and shows the fish again, yielding 0.3 + 0.7 +
    /// 0.4 + 0.3 = 1.7 seconds in all.
    /// </summary>
    public IEnumerator FishEscaped() {
        GlobalBehaviour<MusicManager>.Instance.PlaySound("pluf", Params.Put("fade", true));
        yield return new WaitForSeconds(0.3f);
        var fish = SingletonBehaviour<Fish>.Instance.GetComponentInChildren<SpriteRenderer>();
        fish.enabled = false;

        iTween.RotateTo(Anchor, new Vector3(0, 0, 30), 0.7f);
        iTween.MoveTo(ropeVertexes[0], iTween.Hash("position", path3[1], "time", 0.7f, "easetype", "easeOutQuad"));
        iTween.MoveTo(ropeVertexes[1], iTween.Hash("position", path3[2], "time", 0.7f, "easetype", "easeOutQuad"));
        iTween.MoveTo(ropeVertexes[2], iTween.Hash("position", path3[3], "time", 0.7f, "easetype", "easeOutQuad"));
        yield return new WaitForSeconds(0.7f);

        iTween.MoveTo(ropeVertexes[0], iTween.Hash("position", startingPosition[0], "time", 0.7f, "easetype", "easeInQuad"));
        iTween.MoveTo(ropeVertexes[1], iTween.Hash("position", startingPosition[1], "time", 0.7f, "easetype", "easeInQuad"));
        iTween.MoveTo(ropeVertexes[2], iTween.Hash("position", startingPosition[2], "time", 0.7f, "easetype", "easeInQuad"));
        yield return new WaitForSeconds(0.4f);
        iTween.RotateTo(Anchor, Vector3.zero, 0.7f);
        yield return new WaitForSeconds(0.3f);
        fish.enabled = true;
    }

    IEnumerator MoveLine() {
        var anchor = ropeVertexes[2];
        while (true) {
            iTween.MoveBy(anchor, Vector3.right * 0.2f, 0.3f);
            yield return new WaitForSeconds(0.3f);
            iTween.MoveBy(anchor, Vector3.left * 0.2f, 0.3f);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Each of these helpers starts a short rotation of the anchor to a fixed z angle, then holds
    /// for the given seconds, so the argument sets how long the pose lasts before the next step.
    /// </summary>
    IEnumerator PlayerPull(GameObject anchor, float seconds) {
        iTween.RotateTo(anchor, new Vector3(0f, 0f, 6f), 0.2f);
        yield return new WaitForSeconds(seconds);
    }

    IEnumerator PlayerLeave(GameObject anchor, float seconds) {
        iTween.RotateTo(anchor, new Vector3(0f, 0f, 7f), 0.1f);
        yield return new WaitForSeconds(seconds);
    }

    IEnumerator PlayerPush(GameObject anchor, float seconds) {
        iTween.RotateTo(anchor, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(seconds);
    }

    IEnumerator FishPull(GameObject anchor, float seconds) {
        iTween.RotateTo(anchor, new Vector3(0f, 0f, -1f), 0.2f);
        yield return new WaitForSeconds(seconds);
    }

    /// <summary>
    /// Returns at once when idle is already the current mode, so callers may call it repeatedly
    /// without restarting the cycle; otherwise it stops the running loop and tweens first.
    /// </summary>
    public void PlayerFishingIdle() {
        if (animationID == 0)
            return;

        animationID = 0;
        this.StopAllCoroutines();
        iTween.Stop();
        StartCoroutine(_PlayerFishingIdle());
    }

    /// <summary>
    /// Endless tug cycle: the fish turns the anchor to -1 degrees and the player brings it back to
    /// 0, with holds of 1, 1, 0.5, 1, 1.5 and 2 seconds, a 7-second uneven rhythm.
    /// </summary>
    IEnumerator _PlayerFishingIdle() {
        yield return StartCoroutine(PlayerPush(Anchor, 1f));
        while (true) {
            yield return StartCoroutine(FishPull(Anchor, 1f));
            yield return StartCoroutine(PlayerPush(Anchor, 1f));
            yield return StartCoroutine(FishPull(Anchor, 0.5f));
            yield return StartCoroutine(PlayerPush(Anchor, 1f));
            yield return StartCoroutine(FishPull(Anchor, 1.5f));
            yield return StartCoroutine(PlayerPush(Anchor, 2f));
        }
    }

    
    /// <summary>
    /// Same guard as PlayerFishingIdle, for mode 1.
    /// </summary>
    public void PlayerPulling() {
        if (animationID == 1)
            return;

        animationID = 1;
        this.StopAllCoroutines();
        iTween.Stop();
        StartCoroutine(_PlayerPulling());
    }

    /// <summary>
    /// Leans to 6 degrees and holds 1.5 s, then loops: 0.2 s at 7 degrees, 0.5 s at 6, 0.2 s at 7,
    /// 1.5 s at 6.
    /// </summary>
    IEnumerator _PlayerPulling() {
        yield return StartCoroutine(PlayerPull(Anchor, 0.5f));
        yield return new WaitForSeconds(1f);
        while (true) {
            yield return StartCoroutine(PlayerLeave(Anchor, 0.2f));
            yield return StartCoroutine(PlayerPull(Anchor, 0.5f));
            yield return StartCoroutine(PlayerLeave(Anchor, 0.2f));
            yield return StartCoroutine(PlayerPull(Anchor, 1.5f));
        }
    }

    #region Gizmos

    /// <summary>
    /// Draws path2 and path3 from the live transforms when their toggles are on.
    /// </summary>
    void OnDrawGizmos() {
        if (ShowPath2)
            DrawPath(points2);
        if (ShowPath3)
            DrawPath(points3);
    }

    /// <summary>
    /// Reads positions afresh on every call and labels each point with its index, which shows which
    /// points the rope tweens use as 1–3.
    /// </summary>
    void DrawPath(Transform[] points) {
        Vector3[] path = new Vector3[points.Length];
        for (int i = 0; i < points.Length; ++i)
            path[i] = points[i].position;

        iTween.DrawPath(path, Color.blue);
        for (int i = 0; i < path.Length; ++i) {
            Gizmos.DrawSphere(path[i], 0.05f);
            TextGizmo.Draw(path[i], i.ToString());
        }
    }

    /// <summary>
    /// Finds the object named "anchor" on first use and caches it; the lookup repeats while the
    /// cached value is null.
    /// </summary>
    public GameObject Anchor {
        get {
            return _anchor != null ? _anchor : _anchor = GameObject.Find("anchor");
        }
    }

    #endregion
}
