/*
 * Scripted cutscene steps for a character. Start places it and removes barrier objects according
 * to interpreter switches. Each coroutine runs a timed chain of tweens, camera moves, cover fades
 * and sounds, and yields until it is done, so a caller can run them one after another. The camera
 * steps take control through CameraFollow.MoveTo and give it back with ResetControl at the end.
 * OpenPath picks one of four barriers by switch, pans to it, shatters it and pans back.
 */
using System.Collections;
using UnityEngine;

public class NaviMiddle : CharacterBehavior
{
    /// <summary>
    /// Prefab created in SceneMushroom; its GlowingSprite component makes the mushroom glow.
    /// </summary>
    public GameObject Particles;
    /// <summary>
    /// Prefab created in OpenPath as a child of the chosen barrier; its BreakBuild component runs
    /// the shattering.
    /// </summary>
    public GameObject Explode;
    /// <summary>
    /// Shown, grown, sent along the "spirit_path" iTween path and shrunk by the two spirit
    /// coroutines.
    /// </summary>
    public GameObject Spirit;
    /// <summary>
    /// Waypoints that NaviAppear follows in order and NaviDisappear follows backwards; Start may
    /// also place the character at the last point.
    /// </summary>
    public Vector3[] path;
    /// <summary>
    /// Swapped onto the barrier's renderer in OpenPath before it is tinted.
    /// </summary>
    public Material WhiteMaterial;

    void Start()
    {
        // When switch 361 is set and 371 is not, the character starts at the end of path, as if
        // NaviAppear had already run; path must then hold at least one point.
        if (Global<Interpreter>.Instance.GetSwitch(361) == 1 && Global<Interpreter>.Instance.GetSwitch(371) == 0) transform.position = path[path.Length - 1];
        // Each barrier whose switch is set is removed by name when the scene loads.
        if (Global<Interpreter>.Instance.GetSwitch(371) == 1) Destroy(GameObject.Find("RoviTritoni"));
        if (Global<Interpreter>.Instance.GetSwitch(462) == 1) Destroy(GameObject.Find("RoviFate"));
        if (Global<Interpreter>.Instance.GetSwitch(544) == 1) Destroy(GameObject.Find("RoviSpriggan"));
        if (Global<Interpreter>.Instance.GetSwitch(644) == 1) Destroy(GameObject.Find("RoviCastello"));
    }

    public IEnumerator SpiritAppear()
    {
        Spirit.SetActive(true);
        iTween.ScaleTo(Spirit, iTween.Hash("scale", Vector3.one * 0.7f, "easeType", "easeOutElastic"));
        // The scale tween runs on its own; only this 1.5 s wait holds the caller.
        yield return new WaitForSeconds(1.5f);
    }

    public IEnumerator SpiritDisappear()
    {
        GlobalBehaviour<MusicManager>.Instance.PlaySound("spirit");
        iTween.MoveTo(Spirit, iTween.Hash("path", iTweenPath.GetPath("spirit_path"), "time", 3f));
        yield return new WaitForSeconds(0.3f);
        // The 3 s path move and the 2 s shrink overlap. Shrinking starts 0.3 s in, and the object
        // is hidden at 2.3 s, before the move would end.
        iTween.ScaleTo(Spirit, iTween.Hash("scale", Vector3.zero, "time", 2f));
        yield return new WaitForSeconds(2f);
        Spirit.SetActive(false);
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator SceneMushroom()
    {
        yield return StartCoroutine(CameraFollow.Instance.MoveTo(Vector3.zero, 1f));
        GlobalBehaviour<MusicManager>.Instance.PlaySound("mushroom", Params.Put("fade", true));
        var particles = Instantiate(Particles);
        var glowingSprite = particles.GetComponent<GlowingSprite>();
        var renderer = GameObject.Find("Mushroom").GetComponent<SpriteRenderer>();
        GlobalBehaviour<MusicManager>.Instance.PlaySound("mushroom", Params.Put("fade", true));
        // Not awaited: the fade to half-transparent white runs while the glow starts 0.5 s later.
        StartCoroutine(Cover.Instance.FadeTo(1.5f, new Color(1, 1, 1, 0.5f)));
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(glowingSprite.EnableOn(renderer, 0.5f));
        yield return new WaitForSeconds(1f);
        // Glow removal and the fade back to clear run together; the method waits only on the 1 s
        // cover fade.
        StartCoroutine(glowingSprite.DisableOn(renderer, 1f));
        yield return StartCoroutine(Cover.Instance.FadeTo(1f, new Color(1, 1, 1, 0f)));
        yield return new WaitForSeconds(1f);
        Destroy(particles);
        Debug.LogWarning("IMPLEMENT PLAYER EMOTICON!!!");
        var playerCtrl = Globals.Player.GetComponent<PlayerController>();
        yield return StartCoroutine(playerCtrl.MoveTo(new Vector3(0.88f, -3.2f)));
        CameraFollow.Instance.ResetControl();
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator NaviAppear()
    {
        Globals.Player.GetComponent<PlayerController>().FlipLeft(false);
        // The path tween takes 2 s; the extra 0.5 s adds a pause before the caller resumes.
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "easetype", "linear", "time", 2f));
        yield return new WaitForSeconds(2.5f);
    }

    public IEnumerator NaviDisappear()
    {
        var reversedPath = new Vector3[path.Length];
        // Index i goes to Length-1-i, so [A,B,C] becomes [C,B,A]; path itself is left unchanged.
        for (int i = 0; i < path.Length; i++) reversedPath[path.Length - i - 1] = path[i];
        iTween.MoveTo(gameObject, iTween.Hash("path", reversedPath, "easetype", "linear", "time", 2f));
        yield return new WaitForSeconds(2.5f);
    }

    public IEnumerator OpenPath()
    {
        // Saved so the camera can return here at the end.
        Vector3 originalCameraPosition = CameraFollow.Instance.transform.position;
        // Se obtiene el tamaño de la pantalla basado en el orthographicSize de la Main Camera
        // WIDTH = screenWidth * 1000 / 100
        // HEIGHT = 10 <-- siempre 10
        float screenWidth = (float)Screen.width / (float)Screen.height * 1000 / 100;
        Debug.Log(screenWidth);
        // For a 1920x1080 screen the width is 1920/1080*10 ≈ 17.78 units. Subtracting or adding
        // half of it, or half the height, puts a camera edge exactly on a fixed x or y bound.
        float screenHeight = 10;

        GameObject barrier;
        Vector3 destination;

        // Se toma el viaje al que se accede por Navi
        if (Global<Interpreter>.Instance.GetSwitch(643) > 0)
        {
            barrier = GameObject.Find("RoviCastello");
            // x stays where it is and y becomes 6.88 - 5 = 1.88, which puts the top edge at y =
            // 6.88.
            destination = new Vector3(originalCameraPosition.x, 6.88f - (screenHeight * 0.5f),
                originalCameraPosition.z);
        }
        else if (Global<Interpreter>.Instance.GetSwitch(543) > 0)
        {
            barrier = GameObject.Find("RoviSpriggan");
            destination = new Vector3(10 - (screenWidth * 0.5f), -6.88f + (screenHeight * 0.5f),
                originalCameraPosition.z);
        }
        else if (Global<Interpreter>.Instance.GetSwitch(461) > 0)
        {
            barrier = GameObject.Find("RoviFate");
            destination = new Vector3(-10 + (screenWidth * 0.5f), 5.88f - (screenHeight * 0.5f),
                originalCameraPosition.z);
        }
        else
        {
            barrier = GameObject.Find("RoviTritoni");
            destination = new Vector3(10 - (screenWidth * 0.5f), 5.88f - (screenHeight * 0.5f),
                originalCameraPosition.z);
        }

        yield return StartCoroutine(CameraFollow.Instance.MoveTo(destination, 1f));

        // Not awaited: the 1.5 s fade to faint white overlaps the sound and the barrier tint.
        StartCoroutine(Cover.Instance.FadeTo(1.5f, new Color(1, 1, 1, 0.2f)));
        yield return new WaitForSeconds(0.5f);
        GlobalBehaviour<MusicManager>.Instance.PlaySound("mushroom");
        barrier.GetComponent<Renderer>().material = WhiteMaterial;
        // The barrier is tinted to light grey over 1 s before the explosion starts.
        yield return StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(barrier, new Color(0.9f, 0.9f, 0.9f), 1f));
        var explosion = Instantiate(Explode);
        // The explosion becomes a child of the barrier's transform. ExplodeObject runs unawaited,
        // the break sound comes 0.15 s in, and the waits add up to 2 s.
        explosion.transform.parent = barrier.transform;
        StartCoroutine(explosion.GetComponent<BreakBuild>().ExplodeObject());
        yield return new WaitForSeconds(0.15f);
        GlobalBehaviour<MusicManager>.Instance.PlaySound("glass_break_little");
        yield return new WaitForSeconds(1.85f);
        yield return StartCoroutine(Cover.Instance.FadeTo(1f, new Color(1, 1, 1, 0f)));
        Destroy(explosion);
        Global<PlayerState>.Instance.CommitLostItems();
        // Only the RoviCastello case adds the "open_path" sound and a 2 s pause.
        if (Global<Interpreter>.Instance.GetSwitch(643) > 0)
        {
            GlobalBehaviour<MusicManager>.Instance.PlaySound("open_path");
            yield return new WaitForSeconds(2f);
        }

        // Pans back to the saved position, then hands camera control back.
        yield return StartCoroutine(CameraFollow.Instance.MoveTo(originalCameraPosition, 1f));
        CameraFollow.Instance.ResetControl();
        yield return new WaitForSeconds(2f);
    }

    private void OnDrawGizmosSelected()
    {
        // Editor-only: draws path in yellow while the object is selected and DrawPaths is set.
        if (DrawPaths) iTween.DrawPath(path, Color.yellow);
    }
}
