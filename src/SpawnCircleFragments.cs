/*
 * Builds one pie-slice fragment of a circle cut into NumberOfPoints equal slices: a three-vertex
 * mesh from the rim at PointIndex's angle through the center to the next rim point, with a
 * matching collider path and a black outline. Each frame it picks a color from the shared
 * HintMinigameController state and its own selection flags. Hovering gives a soft border
 * highlight, and a click either selects this slice or, when the controller already holds a
 * selection, asks it to switch with this slice.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SpawnCircleFragments : MonoBehaviour {

    public Texture Sprite;
    public float NumberOfPoints;
    public int PointIndex;
    public bool Rotate;
    public float Radius = 1;

    public Color NormalColor;
    public Color HoverColor;
    public Color SelectedColor;

    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    private PolygonCollider2D polygonCollider;
    private LineRenderer lineRenderer;
    private bool selected = false;
    private float sliceAngle;

    void Start() {
        // Must run before CreateMesh, which reads it; e.g. 8 points gives π/4 radians (45°) per
        // slice.
        sliceAngle = (2 * Mathf.PI) / NumberOfPoints;
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        meshFilter.mesh = CreateMesh();
        meshRenderer.material.mainTexture = Sprite;

        

        var points = GetPointsFromMesh(meshFilter.mesh);
        polygonCollider = GetComponent<PolygonCollider2D>();
        polygonCollider.SetPath(0, GetPointsFromMesh(meshFilter.mesh));

        lineRenderer = GetComponent<LineRenderer>();
        // Writes 2n+1 positions, 7 for the three vertices: the vertices, a return to the first,
        // then the vertices in reverse, so the renderer needs that many positions.
        for (var i = 0; i < points.Length; i++ )
            lineRenderer.SetPosition(i, points[i]);

        lineRenderer.SetPosition(points.Length, points[0]);

        for (var i = 0; i < points.Length; i++)
            lineRenderer.SetPosition(points.Length + i + 1, points[points.Length - i - 1]);

        lineRenderer.SetColors(Color.black, Color.black);

        meshRenderer.sortingLayerName = "UI";
        meshRenderer.sortingOrder = 0;
        lineRenderer.sortingLayerName = "UI";
        lineRenderer.sortingOrder = 1;

        if (Rotate)
            FixRotation();
    }

    void FixRotation() {
        float theta = PointIndex * sliceAngle;

        // Converts to degrees and negates, e.g. index 2 of 8 slices turns to -90°.
        transform.localEulerAngles = new Vector3(0, 0, - theta * 180 / Mathf.PI);
    }

    Vector2[] GetPointsFromMesh(Mesh mesh) {
        var points = new Vector2[mesh.vertices.Length];
        for (var i = 0; i < points.Length; i++)
            points[i] = mesh.vertices[i];
        
        return points;
    }

    Mesh CreateMesh() {
        var mesh = new Mesh();

        // Vertex order is rim at theta0, center, rim at theta1. The uvs map the radius to 0.4
        // around (0.5, 0.5), so the rim point at angle 0 gets uv (0.9, 0.5).
        float theta0 = PointIndex * sliceAngle;
        float theta1 = (PointIndex + 1) * sliceAngle;

        var  vertices = new[] {
            new Vector3(Mathf.Cos(theta0) * Radius, Mathf.Sin(theta0) * Radius, 0),
            Vector3.zero,
            new Vector3(Mathf.Cos(theta1) * Radius, Mathf.Sin(theta1) * Radius, 0)
        };

       

        var triangles = new[] { 0, 1, 2 };
        var uv = new Vector2[3];
        for (var i = 0; i < 3; ++i)
            uv[i] = ((Vector2)vertices[i] * 0.4f / Radius) + (Vector2.right + Vector2.up) * 0.5f;
        
        mesh.vertices = vertices;
        mesh.SetTriangles(triangles, 0);
        mesh.RecalculateNormals();
        mesh.uv = uv;
        return mesh;
    }

    /// <summary>
    /// Start angle of this slice in radians, matching theta0 in CreateMesh.
    /// </summary>
    public float CurrentAngle {
        get {
            return (sliceAngle * PointIndex);
        }
    }

    void Update() {
        // Completion overrides every selection color with white and pushes the outline behind.
        if (SingletonBehaviour<HintMinigameController>.Instance.State == HintMinigameController.StateMachine.Completed) {
            lineRenderer.sortingOrder = -100;
            meshRenderer.material.color = Color.white;
        } else if (Selected)
            meshRenderer.material.color = SelectedColor;
        else if (BorderSelected)
            meshRenderer.material.color = HoverColor;
        else
            meshRenderer.material.color = NormalColor;
    }

    #region Control

    public bool Selected {
        get {
            return selected;
        }
        // Selecting registers this slice with the controller; deselecting clears the controller
        // and border only if this slice is still the current one, so a newer selection stays.
        set {
            selected = value;
            if (selected) {
                SingletonBehaviour<HintMinigameController>.Instance.CurrentSelected = this;
                BorderSelected = true;
            } else if (SingletonBehaviour<HintMinigameController>.Instance.CurrentSelected == this) {
                SingletonBehaviour<HintMinigameController>.Instance.CurrentSelected = null;
                BorderSelected = false;
            }
        }
    }

    public bool BorderSelected {
        get;
        set;
    }

    public void Press() {
        if (SingletonBehaviour<HintMinigameController>.Instance.CurrentSelected != null) {
            SingletonBehaviour<HintMinigameController>.Instance.SwitchWith(this);
        } else {
            Selected = true;
        }
    }

    /// <summary>
    /// Hover changes the border only while not selected, so leaving a selected slice keeps its
    /// highlight.
    /// </summary>
    public void SetSoftSelected(bool selected) {
        if (!Selected) {
            BorderSelected = selected;
        }
    }

    void OnMouseEnter() {
        if (!SingletonBehaviour<HintMinigameController>.Instance.Playing)
            return;
        if (!IControl.MouseEnabled)
            return;

        SetSoftSelected(true);
        
    }

    /// <summary>
    /// Clicks are handled while playing without the MouseEnabled check used on enter and exit.
    /// </summary>
    void OnMouseOver() {
        if (!SingletonBehaviour<HintMinigameController>.Instance.Playing)
            return;
        if (IControl.GetMouseButtonDown(0)) {
            Press();
        }
    }

    void OnMouseExit() {
        if (!SingletonBehaviour<HintMinigameController>.Instance.Playing)
            return;
        if (!IControl.MouseEnabled)
            return;
        SetSoftSelected(false);
    }
    #endregion
}
