// Stand-in for the iTween tween engine: each tween is an iTween component on its target, advanced each Update by Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only eight of iTween's ease types exist here, and a string naming any other fails
    /// Enum.TryParse in Launch, which leaves the zero value, linear.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeOutExpo,
        easeInBack, easeOutBack,
        easeOutElastic
    }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, MoveBy, Path, Rotate, Scale, Color, Fade, Value, Shake }

    static readonly List<iTween> running = new List<iTween>();

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        Engine.Resetting += () => running.Clear();
    }

    Kind kind;
    float time = 1f, delay, elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    bool started, forward = true, stopped;

    // from/to as (x,y,z,w); colours and values use all four.
    Vector4 from, to;
    Vector3[] path;
    Renderer[] renderers;
    Color[] startColors;
    object valueFrom, valueTo;
    GameObject updateTarget;
    string onUpdate;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd trailing argument is silently dropped here, whereas iTween logs an error and
        // returns null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // ----- public tweens -----

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        if (a.ContainsKey("path"))
        {
            if (a["path"] == null)
            {
                Debug.LogError("iTween: MoveTo has a null path");
                return;
            }
            var t = Launch(target, Kind.Path, a);
            t.path = ToPath(a["path"]);
        }
        else
        {
            var t = Launch(target, Kind.Move, a);
            // Only the position key is read, so iTween's separate x, y and z keys are ignored, and
            // with no position the dictionary lookup throws KeyNotFoundException.
            t.to = V4(ToVector3(a["position"]));
        }
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        MoveBy(target, Hash("amount", amount, "time", time));
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        var t = Launch(target, Kind.MoveBy, a);
        t.to = V4(ToVector3(a["amount"]));
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        var t = Launch(target, Kind.Rotate, a);
        t.to = V4(ToVector3(a["rotation"]));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        var t = Launch(target, Kind.Scale, a);
        t.to = V4(ToVector3(a["scale"]));
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var a = Clean(Hash("amount", amount, "time", time));
        var t = Launch(target, Kind.Shake, a);
        t.to = V4(amount);
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        var a = Clean(Hash("alpha", alpha, "time", time));
        var t = Launch(target, Kind.Fade, a);
        t.to = new Vector4(0, 0, 0, alpha);
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        ColorTo(target, Hash("color", color, "time", time));
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        var t = Launch(target, Kind.Color, a);
        var c = (Color)a["color"];
        t.to = new Vector4(c.r, c.g, c.b, c.a);
    }

    /// <summary>Sends the eased value each frame to the "onupdate" method of "onupdatetarget" (default: target).</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var a = Clean(args);
        var t = Launch(target, Kind.Value, a);
        t.valueFrom = a["from"];
        t.valueTo = a["to"];
        t.from = ToVector4(t.valueFrom);
        t.to = ToVector4(t.valueTo);
        t.updateTarget = a.ContainsKey("onupdatetarget") ? (GameObject)a["onupdatetarget"] : target;
        t.onUpdate = a.ContainsKey("onupdate") ? (string)a["onupdate"] : null;
    }

    /// <summary>Stops every running tween.</summary>
    public static void Stop()
    {
        foreach (var t in running.ToArray())
            t.Dispose();
    }

    public static void Stop(GameObject target)
    {
        foreach (var t in running.ToArray())
            if (t && t.gameObject == target)
                t.Dispose();
    }

    public static int Count(GameObject target)
    {
        int n = 0;
        foreach (var t in running)
            if (t && t.gameObject == target)
                n++;
        return n;
    }

    // ----- paths -----

    /// <summary>A point at fraction percent (0..1) along a Catmull-Rom curve through the nodes.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 0) return Vector3.zero;
        if (path.Length == 1) return path[0];
        int segments = path.Length - 1;
        percent = Mathf.Clamp01(percent);
        int i = Mathf.Min(Mathf.FloorToInt(percent * segments), segments - 1);
        float u = percent * segments - i;
        Vector3 p1 = path[i], p2 = path[i + 1];
        Vector3 p0 = i > 0 ? path[i - 1] : p1 + (p1 - p2);
        Vector3 p3 = i + 2 < path.Length ? path[i + 2] : p2 + (p2 - p1);
        float u2 = u * u, u3 = u2 * u;
        return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
    }

    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        return PointOnPath(ToPath(path), percent);
    }

    /// <summary>An editor gizmo: nothing to draw here.</summary>
    public static void DrawPath(Vector3[] path, Color color)
    {
    }

    // ----- the running tween -----

    static Dictionary<string, object> Clean(Hashtable args)
    {
        var a = new Dictionary<string, object>();
        foreach (DictionaryEntry e in args)
            a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return a;
    }

    static iTween Launch(GameObject target, Kind kind, Dictionary<string, object> a)
    {
        // A new tween replaces a running one of the same kind on the same object.
        foreach (var old in running.ToArray())
            if (old && old.gameObject == target && Family(old.kind) == Family(kind))
                old.Dispose();

        var t = target.AddComponent<iTween>();
        t.kind = kind;
        // Only time, delay, easetype and looptype are read here, so iTween keys such as speed,
        // oncomplete, onstart, islocal and ignoretimescale have no effect.
        if (a.ContainsKey("time")) t.time = Convert.ToSingle(a["time"]);
        if (a.ContainsKey("delay")) t.delay = Convert.ToSingle(a["delay"]);
        if (a.ContainsKey("easetype"))
        {
            var e = a["easetype"];
            if (e is EaseType) t.easeType = (EaseType)e;
            else Enum.TryParse(e.ToString(), true, out t.easeType);
        }
        if (a.ContainsKey("looptype"))
        {
            var l = a["looptype"];
            if (l is LoopType) t.loopType = (LoopType)l;
            else Enum.TryParse(l.ToString(), true, out t.loopType);
        }
        running.Add(t);
        return t;
    }

    static int Family(Kind k)
    {
        switch (k)
        {
            case Kind.Move: case Kind.MoveBy: case Kind.Path: return 0;
            case Kind.Color: case Kind.Fade: return 1;
            default: return (int)k + 2;
        }
    }

    void Dispose()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }

    void Update()
    {
        if (stopped) return;
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            Begin();
            started = true;
        }

        elapsed += Time.deltaTime;
        bool done = false;
        if (elapsed >= time)
        {
            if (loopType == LoopType.none)
            {
                elapsed = time;
                done = true;
            }
            else
            {
                if (loopType == LoopType.pingPong) forward = !forward;
                // The value at the turn is exact; the remainder goes on the next lap.
                Apply(loopType == LoopType.pingPong ? (forward ? 0f : 1f) : 1f);
                elapsed = time > 0f ? elapsed % time : 0f;
                return;
            }
        }
        float p = time > 0f ? elapsed / time : 1f;
        Apply(forward ? p : 1f - p);
        if (done) Dispose();
    }

    void Begin()
    {
        var tr = transform;
        switch (kind)
        {
            case Kind.Move:
                from = V4(tr.position);
                break;
            case Kind.MoveBy:
                from = V4(tr.position);
                to = V4(V3(from) + V3(to));
                break;
            case Kind.Path:
                // The walk starts where the object is when the path does not.
                if (path.Length > 0 && path[0] != tr.position)
                {
                    var p = new Vector3[path.Length + 1];
                    p[0] = tr.position;
                    Array.Copy(path, 0, p, 1, path.Length);
                    path = p;
                }
                break;
            case Kind.Rotate:
                from = V4(tr.eulerAngles);
                break;
            case Kind.Scale:
                from = V4(tr.localScale);
                break;
            case Kind.Shake:
                from = V4(tr.position);
                break;
            case Kind.Color:
            case Kind.Fade:
                renderers = GetComponentsInChildren<Renderer>(true);
                startColors = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; i++)
                    startColors[i] = renderers[i].material.color;
                break;
        }
    }

    void Apply(float p)
    {
        float e = Ease(easeType, p);
        var tr = transform;
        switch (kind)
        {
            case Kind.Move:
            case Kind.MoveBy:
                tr.position = V3(Lerp(from, to, e));
                break;
            case Kind.Path:
                tr.position = PointOnPath(path, e);
                break;
            case Kind.Rotate:
                tr.eulerAngles = new Vector3(LerpAngle(from.x, to.x, e), LerpAngle(from.y, to.y, e), LerpAngle(from.z, to.z, e));
                break;
            case Kind.Scale:
                tr.localScale = V3(Lerp(from, to, e));
                break;
            case Kind.Shake:
                if (p >= 1f || p <= 0f)
                    tr.position = V3(from);
                else
                {
                    float fall = 1f - p;
                    tr.position = V3(from) + new Vector3(
                        to.x * fall * UnityEngine.Random.Range(-1f, 1f),
                        to.y * fall * UnityEngine.Random.Range(-1f, 1f),
                        to.z * fall * UnityEngine.Random.Range(-1f, 1f));
                }
                break;
            case Kind.Color:
            case Kind.Fade:
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (!renderers[i]) continue;
                    var s0 = startColors[i];
                    var s1 = kind == Kind.Fade ? new Color(s0.r, s0.g, s0.b, to.w) : new Color(to.x, to.y, to.z, to.w);
                    var v = Lerp(new Vector4(s0.r, s0.g, s0.b, s0.a), new Vector4(s1.r, s1.g, s1.b, s1.a), e);
                    renderers[i].material.color = new Color(v.x, v.y, v.z, v.w);
                }
                break;
            case Kind.Value:
                if (updateTarget && onUpdate != null)
                    updateTarget.SendMessage(onUpdate, FromVector4(Lerp(from, to, e), valueTo), SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    static float LerpAngle(float a, float b, float t)
    {
        float d = (b - a) % 360f;
        if (d < 0f) d += 360f;
        if (d > 180f) d -= 360f;
        return a + d * t;
    }

    static Vector4 Lerp(Vector4 a, Vector4 b, float t)
    {
        return new Vector4(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
    }

    static Vector4 V4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }

    static Vector3 V3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }

    static float Ease(EaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            default: return t;
        }
    }

    // ----- conversions -----

    static Vector3[] ToPath(object value)
    {
        if (value is Vector3[] v) return (Vector3[])v.Clone();
        if (value is Transform[] t)
        {
            var p = new Vector3[t.Length];
            for (int i = 0; i < t.Length; i++) p[i] = t[i].position;
            return p;
        }
        throw new ArgumentException("iTween: a path is a Vector3[] or Transform[]");
    }

    static Vector3 ToVector3(object value)
    {
        if (value is Vector3 v3) return v3;
        if (value is Vector2 v2) return new Vector3(v2.x, v2.y, 0f);
        if (value is Transform t) return t.position;
        throw new ArgumentException("iTween: expected a Vector3, got " + value);
    }

    static Vector4 ToVector4(object value)
    {
        if (value is Vector3 v3) return V4(v3);
        if (value is Vector2 v2) return new Vector4(v2.x, v2.y, 0f, 0f);
        if (value is Color c) return new Vector4(c.r, c.g, c.b, c.a);
        return new Vector4(Convert.ToSingle(value), 0, 0, 0);
    }

    static object FromVector4(Vector4 v, object like)
    {
        if (like is Vector3) return V3(v);
        if (like is Vector2) return new Vector2(v.x, v.y);
        if (like is Color) return new Color(v.x, v.y, v.z, v.w);
        return v.x;
    }
}
