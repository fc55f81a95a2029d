/*
 * Draws a hint line from this object's position along the iTween path named "wish_path" and shows
 * it on request. The curve is sampled once in Start into density points and starts fully
 * transparent. The Help button or a click calls Suggest, which restarts the timing, fades the line
 * in over one second and, three seconds after the start, fades it out over one second before
 * hiding it. Update turns the LineRenderer on or off to match, and any frame it shows marks the
 * suggestion as used in CircleSettings.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class CircleDrawPath : MonoBehaviour
{
    private bool streetShown;

    private Vector3[] curvedPath;
    private LineRenderer lineRenderer;

    public bool Enabled { get; set; }
    public string SortingLayerName = "Default";
    public int SortingOrder;
    public float density = 100.0f;
    void Start()
    {
        var rawPath = iTweenPath.GetPath("wish_path");
        // The object's own position goes first so the line starts at this object.
        var path = new Vector3[rawPath.Length + 1];
        path[0] = transform.position;
        System.Array.Copy(rawPath, 0, path, 1, rawPath.Length);
        // density is cut to an int for the count, and the sample parameter runs from 0 to just
        // under 1.
        curvedPath = new Vector3[(int)density];
        for (var i = 0; i < density; i += 1)
            curvedPath[i] = iTween.PointOnPath(path, i / density);

        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingLayerName = SortingLayerName;
        lineRenderer.sortingOrder = SortingOrder;
        lineRenderer.SetVertexCount(curvedPath.Length);
        for (var i = 0; i < curvedPath.Length; ++i)
            lineRenderer.SetPosition(i, curvedPath[i]);
        // Alpha 0 keeps the line invisible until a fade raises it.
        lineRenderer.material.color = new Color(1, 1, 1, 0);
    }

    private void Update()
    {
        if (SingletonBehaviour<OverlappingLayer>.Instance.Disabled)
            return;

        if (IControl.GetButtonDown("Help"))
            Suggest();

        // Enabled copies streetShown each frame. Any frame the hint shows marks the suggestion as
        // used.
        Enabled = streetShown;
        if (Enabled)
        {
            SingletonBehaviour<CircleSettings>.Instance.suggestionUsed = true;
            lineRenderer.enabled = true;
        }
        else
            lineRenderer.enabled = false;
    }
    private IEnumerator DisableStreet()
    {
        yield return new WaitForSeconds(3.0f);
        lineRenderer.material.color = Color.white;
        yield return StartCoroutine(FadeTo(new Color(1, 1, 1, 0), 1.0f));
        streetShown = false;
    }

    public IEnumerator FadeTo(Color color, float time)
    {
        float elapsed = 0;
        Color startColor = lineRenderer.material.color;
        while (elapsed < time)
        {
            lineRenderer.material.color = Color.Lerp(startColor, color, elapsed / time);
            elapsed += Time.deltaTime;
            yield return false;
        }

        // The last loop step stops short of the target, so the exact colour is set here.
        lineRenderer.material.color = color;
    }

    private void OnMouseDown()
    {
        Suggest();
    }

    private void Suggest()
    {
        // Stopping both coroutines first makes a repeated request restart the three-second wait.
        StopAllCoroutines();
        streetShown = true;
        StartCoroutine(FadeTo(Color.white, 1.0f));
        StartCoroutine(DisableStreet());
    }
}
