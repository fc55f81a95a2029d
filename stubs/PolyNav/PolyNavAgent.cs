// Stand-in for PolyNav's PolyNavAgent: walks its object to a destination inside the PolyNav2D area over frames and reports by SendMessage.
using System.Collections.Generic;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    /// <summary>The area walked; the scene's PolyNav2D when not set.</summary>
    public PolyNav2D map;
    public float maxSpeed = 3.5f;
    public float stoppingDistance = 0.1f;

    List<Vector2> path = new List<Vector2>();
    Vector2 velocity;

    public PolyNav2D polyNav
    {
        get
        {
            if (!map) map = FindObjectOfType<PolyNav2D>();
            return map;
        }
    }

    public bool hasPath
    {
        get { return path.Count > 0; }
    }

    /// <summary>The way it walks (unit length), zero when standing.</summary>
    public Vector2 movingDirection
    {
        get { return velocity.sqrMagnitude > 0f ? velocity.normalized : Vector2.zero; }
    }

    /// <summary>False, and OnDestinationInvalid, when the goal is off the area or cannot be reached.</summary>
    public bool SetDestination(Vector2 goal)
    {
        var nav = polyNav;
        Vector2 start = transform.position;
        List<Vector2> found;
        if (!nav)
            found = new List<Vector2> { goal };
        else if (!nav.PointIsValid(goal))
            found = null;
        else
        {
            // From outside the area it first steps back to its edge.
            Vector2 entry = start;
            if (!nav.PointIsValid(start))
            {
                var edge = nav.GetCloserEdgePoint(start);
                entry = edge + (edge - start).normalized * 0.01f;
            }
            found = nav.FindPath(entry, goal);
            if (found != null && entry != start) found.Insert(0, entry);
        }

        if (found == null)
        {
            Send("OnDestinationInvalid");
            return false;
        }
        path = found;
        Send("OnNavigationStarted");
        return true;
    }

    public void Stop()
    {
        path.Clear();
        velocity = Vector2.zero;
    }

    void Update()
    {
        if (path.Count == 0)
        {
            velocity = Vector2.zero;
            return;
        }
        Vector2 position = transform.position;
        float step = maxSpeed * Time.deltaTime;
        var target = path[0];
        var offset = target - position;
        bool last = path.Count == 1;
        if (offset.magnitude <= step || (last && offset.magnitude <= stoppingDistance && step > 0f))
        {
            Place(target);
            velocity = Time.deltaTime > 0f ? offset / Time.deltaTime : Vector2.zero;
            path.RemoveAt(0);
            if (path.Count > 0)
                Send("OnNavigationPointReached");
            else
            {
                velocity = Vector2.zero;
                Send("OnDestinationReached");
            }
            return;
        }
        var move = offset.normalized * step;
        Place(position + move);
        velocity = Time.deltaTime > 0f ? move / Time.deltaTime : Vector2.zero;
    }

    void Place(Vector2 p)
    {
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    void Send(string method)
    {
        gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }
}
