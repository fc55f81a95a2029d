// Stand-in for PolyNav's PolyNav2D: the walkable polygon (a PolygonCollider2D's paths, or its own points) and straight-line path finding over it.
using System.Collections.Generic;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    /// <summary>The walkable area; taken from this object when not set.</summary>
    public PolygonCollider2D masterCollider;
    /// <summary>World points of the area when there is no collider.</summary>
    public Vector2[] points;

    const float Inset = 0.05f;

    /// <summary>Every ring of the area in world space: the outline and its holes (even-odd).</summary>
    List<Vector2[]> Rings()
    {
        var rings = new List<Vector2[]>();
        if (!masterCollider) masterCollider = GetComponent<PolygonCollider2D>();
        if (masterCollider)
        {
            var t = masterCollider.transform;
            for (int i = 0; i < masterCollider.pathCount; i++)
            {
                var local = masterCollider.GetPath(i);
                var ring = new Vector2[local.Length];
                for (int j = 0; j < local.Length; j++)
                    ring[j] = t.TransformPoint(new Vector3(local[j].x + masterCollider.offset.x, local[j].y + masterCollider.offset.y, 0f));
                rings.Add(ring);
            }
        }
        else if (points != null && points.Length > 2)
            rings.Add(points);
        return rings;
    }

    public bool PointIsValid(Vector2 point)
    {
        return Inside(Rings(), point);
    }

    /// <summary>The nearest point on any edge of the area.</summary>
    public Vector2 GetCloserEdgePoint(Vector2 point)
    {
        Vector2 best = point;
        float bestDistance = float.MaxValue;
        foreach (var ring in Rings())
            for (int i = 0; i < ring.Length; i++)
            {
                var c = ClosestOnSegment(ring[i], ring[(i + 1) % ring.Length], point);
                float d = (c - point).sqrMagnitude;
                if (d < bestDistance) { bestDistance = d; best = c; }
            }
        return best;
    }

    /// <summary>Corner points from start to goal, both inside the area, walking only inside it; null when there is no way.</summary>
    public List<Vector2> FindPath(Vector2 start, Vector2 goal)
    {
        var rings = Rings();
        if (rings.Count == 0 || Visible(rings, start, goal))
            return new List<Vector2> { goal };

        // Nodes: start, goal and every corner pushed a little into the area.
        var nodes = new List<Vector2> { start, goal };
        foreach (var ring in rings)
            for (int i = 0; i < ring.Length; i++)
            {
                Vector2 prev = ring[(i + ring.Length - 1) % ring.Length], cur = ring[i], next = ring[(i + 1) % ring.Length];
                var bisector = ((prev - cur).normalized + (next - cur).normalized);
                if (bisector.sqrMagnitude < 1e-6f) bisector = new Vector2(-(next - cur).y, (next - cur).x);
                bisector = bisector.normalized * Inset;
                if (Inside(rings, cur + bisector)) nodes.Add(cur + bisector);
                else if (Inside(rings, cur - bisector)) nodes.Add(cur - bisector);
            }

        // Dijkstra over the visibility graph.
        int n = nodes.Count;
        var dist = new float[n];
        var from = new int[n];
        var done = new bool[n];
        for (int i = 0; i < n; i++) { dist[i] = float.MaxValue; from[i] = -1; }
        dist[0] = 0f;
        while (true)
        {
            int u = -1;
            for (int i = 0; i < n; i++)
                if (!done[i] && dist[i] < float.MaxValue && (u < 0 || dist[i] < dist[u])) u = i;
            if (u < 0 || u == 1) break;
            done[u] = true;
            for (int v = 0; v < n; v++)
            {
                if (done[v]) continue;
                float d = dist[u] + (nodes[v] - nodes[u]).magnitude;
                if (d < dist[v] && Visible(rings, nodes[u], nodes[v])) { dist[v] = d; from[v] = u; }
            }
        }
        if (from[1] < 0) return null;
        var path = new List<Vector2>();
        for (int i = 1; i != 0; i = from[i]) path.Insert(0, nodes[i]);
        return path;
    }

    static bool Visible(List<Vector2[]> rings, Vector2 a, Vector2 b)
    {
        foreach (var ring in rings)
            for (int i = 0; i < ring.Length; i++)
                if (Cross(a, b, ring[i], ring[(i + 1) % ring.Length])) return false;
        return Inside(rings, (a + b) * 0.5f);
    }

    static bool Inside(List<Vector2[]> rings, Vector2 p)
    {
        if (rings.Count == 0) return true;
        bool inside = false;
        foreach (var ring in rings)
            for (int i = 0, j = ring.Length - 1; i < ring.Length; j = i++)
                if ((ring[i].y > p.y) != (ring[j].y > p.y) &&
                    p.x < (ring[j].x - ring[i].x) * (p.y - ring[i].y) / (ring[j].y - ring[i].y) + ring[i].x)
                    inside = !inside;
        return inside;
    }

    static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
        return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
    }

    static float Side(Vector2 a, Vector2 b, Vector2 p)
    {
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }

    static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 p)
    {
        var ab = b - a;
        float len = ab.sqrMagnitude;
        if (len < 1e-12f) return a;
        float t = Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len);
        return a + ab * t;
    }
}
