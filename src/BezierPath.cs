/*
 * Draws a curve through the control points into the attached LineRenderer every frame, in edit
 * mode as well, by sampling iTween's path interpolation at evenly spaced fractions.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
class BezierPath : MonoBehaviour {
    
    LineRenderer line;

    public Transform[] controlPoints = new Transform[3];
    public int SEGMENTS_PER_CURVE = 20;


    void Awake() {
        line = GetComponent<LineRenderer>();
        line.sortingOrder = 10;
        line.sortingOrder = 2;
    }

    void Update() {
        List<Vector3> points = GetDrawingPoints();
        line.SetVertexCount(points.Count);
        for (int i = 0; i < points.Count; i++)
            line.SetPosition(i, points[i]);
    }

    
    /// <summary>
    /// Samples the fractions 0, 1/n, …, (n-1)/n and then appends 1 so the end point is included;
    /// with 20 segments that gives 21 vertices.
    /// </summary>
    private List<Vector3> GetDrawingPoints() {
        List<Vector3> drawingPoints = new List<Vector3>();
        for (float i = 0; i < SEGMENTS_PER_CURVE; i++) {
            drawingPoints.Add(iTween.PointOnPath(controlPoints,  i / SEGMENTS_PER_CURVE ));
        }
        drawingPoints.Add(iTween.PointOnPath(controlPoints, 1));
        return drawingPoints;
    }
} 
