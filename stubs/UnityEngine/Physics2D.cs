// Stand-in for Unity's 2D physics: Collider2D shapes (box, polygon, circle), Rigidbody2D moved each fixed step, Physics2D queries, OnTriggerEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only the collider is set here, while Unity's RaycastHit2D also gives the hit point, normal,
	/// distance and fraction.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public abstract class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		internal override void Attach(GameObject go) { base.Attach(go); all.Add(this); }

		Vector2? offsetSet;

		public bool isTrigger { get; set; }
		// Unset, it follows the sprite on the same object (as Unity fits a new collider to it).
		public Vector2 offset { get => offsetSet ?? DefaultOffset; set => offsetSet = value; }
		internal virtual Vector2 DefaultOffset => Vector2.zero;

		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal bool Live => !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy;
		internal static IEnumerable<Collider2D> Active { get { all.RemoveAll(c => c.destroyed); return all.Where(c => c.Live).ToList(); } }

		internal Sprite SpriteHere => GetComponent<SpriteRenderer>()?.sprite;

		// World-space outline: one or more closed polygons (a circle gives none).
		internal abstract List<Vector2[]> WorldPaths();

		public virtual bool OverlapPoint(Vector2 point) => WorldPaths().Count(p => Geometry2D.Inside(p, point)) % 2 == 1;

		internal Vector2 World(Vector2 local) => transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0));
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2? sizeSet;

		// Unset: the sprite's size, else 1 x 1.
		public Vector2 size
		{
			get { var s = SpriteHere; return sizeSet ?? (s != null ? (Vector2)s.bounds.size : Vector2.one); }
			set => sizeSet = value;
		}
		internal override Vector2 DefaultOffset { get { var s = SpriteHere; return s != null ? (Vector2)s.bounds.center : Vector2.zero; } }

		internal override List<Vector2[]> WorldPaths()
		{
			var h = size * 0.5f;
			return new List<Vector2[]> { new[] { World(new Vector2(-h.x, -h.y)), World(new Vector2(h.x, -h.y)), World(new Vector2(h.x, h.y)), World(new Vector2(-h.x, h.y)) } };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths;

		// Unset: the sprite's rectangle, else a 1 x 1 square.
		List<Vector2[]> Paths
		{
			get
			{
				if (paths != null) return paths;
				var s = SpriteHere;
				var b = s != null ? s.bounds : new Bounds(Vector3.zero, Vector3.one);
				return new List<Vector2[]> { new Vector2[] { new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y), new Vector2(b.max.x, b.max.y), new Vector2(b.min.x, b.max.y) } };
			}
		}

		public int pathCount => Paths.Count;
		public Vector2[] GetPath(int index) => (Vector2[])Paths[index].Clone();
		public void SetPath(int index, Vector2[] points)
		{
			var p = Paths.ToList();
			while (p.Count <= index) p.Add(new Vector2[0]);
			p[index] = (Vector2[])points.Clone();
			paths = p;
		}

		internal override List<Vector2[]> WorldPaths() => Paths.Where(p => p.Length > 0).Select(p => p.Select(World).ToArray()).ToList();
	}

	public class CircleCollider2D : Collider2D
	{
		float? radiusSet;

		// Unset: the larger half-side of the sprite, else 0.5.
		public float radius
		{
			get { var s = SpriteHere; return radiusSet ?? (s != null ? Mathf.Max(s.bounds.extents.x, s.bounds.extents.y) : 0.5f); }
			set => radiusSet = value;
		}
		internal override Vector2 DefaultOffset { get { var s = SpriteHere; return s != null ? (Vector2)s.bounds.center : Vector2.zero; } }

		internal Vector2 Center => World(Vector2.zero);
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

		internal override List<Vector2[]> WorldPaths() => new List<Vector2[]>();
		public override bool OverlapPoint(Vector2 point) => (point - Center).sqrMagnitude <= WorldRadius * WorldRadius;
	}

	/// <summary>
	/// Only velocity and gravity move a body here. Colliders never push it back or stop it, whereas
	/// Unity resolves contacts between dynamic bodies and non-trigger colliders. Mass is stored but
	/// nothing in this stub reads it.
	/// </summary>
	public class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
		internal override void Attach(GameObject go) { base.Attach(go); all.Add(this); }


		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }

		// A kinematic body keeps its velocity; gravity moves only dynamic ones.
		internal void Step(float dt)
		{
			if (!isKinematic) velocity += Physics2D.gravity * gravityScale * dt;
			var v = velocity;
			if (v.x != 0 || v.y != 0) transform.position += new Vector3(v.x * dt, v.y * dt, 0);
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		const int IgnoreRaycastLayer = 2;

		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			Engine.FixedStep += Step;
			Engine.Resetting += () =>
			{
				gravity = new Vector2(0, -9.81f);
				touching.Clear();
				Collider2D.all.Clear();
				Rigidbody2D.all.Clear();
			};
		}

		// The colliders that hold the origin (the direction does not matter to the callers).
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
			Collider2D.Active.Where(c => c.gameObject.layer != IgnoreRaycastLayer && c.OverlapPoint(origin))
				.Select(c => new RaycastHit2D { collider = c }).ToArray();

		// After the FixedUpdate messages: bodies move, then triggers that a body's collider began to
		// overlap get OnTriggerEnter2D (the trigger's object with the other collider, and the other's).
		static void Step()
		{
			// OnTriggerEnter2D is the only message sent here. Unity also sends OnTriggerStay2D and
			// OnTriggerExit2D, and OnCollisionEnter2D and its kin for non-trigger contacts.
			float dt = Time.fixedDeltaTime;
			Rigidbody2D.all.RemoveAll(b => b.destroyed);
			foreach (var body in Rigidbody2D.all.ToList())
				if (!body.destroyed && body.gameObject.activeInHierarchy) body.Step(dt);

			var colliders = Collider2D.Active.ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var a in colliders)
			{
				var ba = a.attachedRigidbody;
				if (ba == null) continue;
				foreach (var b in colliders)
				{
					if (a == b || !(a.isTrigger || b.isTrigger)) continue;
					var bb = b.attachedRigidbody;
					if (bb == ba) continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (now.Contains(pair) || !Geometry2D.Overlap(a, b)) continue;
					now.Add(pair);
				}
			}
			var entered = now.Where(p => !touching.Contains(p)).ToList();
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in entered)
			{
				Send(a, b);
				Send(b, a);
			}
		}

		static void Send(Collider2D to, Collider2D other)
		{
			if (!to.Live || !other.Live) return;
			to.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
			var body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
				body.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
		}
	}

	static class Geometry2D
	{
		// Even-odd rule.
		internal static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
					p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
				return (ca.Center - cb.Center).magnitude <= ca.WorldRadius + cb.WorldRadius;
			if (a is CircleCollider2D c1) return CirclePolys(c1, b);
			if (b is CircleCollider2D c2) return CirclePolys(c2, a);
			var pa = a.WorldPaths();
			var pb = b.WorldPaths();
			if (pa.Any(p => p.Any(b.OverlapPoint)) || pb.Any(p => p.Any(a.OverlapPoint))) return true;
			foreach (var p in pa)
				foreach (var q in pb)
					for (int i = 0; i < p.Length; i++)
						for (int j = 0; j < q.Length; j++)
							if (Cross(p[i], p[(i + 1) % p.Length], q[j], q[(j + 1) % q.Length])) return true;
			return false;
		}

		static bool CirclePolys(CircleCollider2D c, Collider2D other)
		{
			if (other.OverlapPoint(c.Center)) return true;
			foreach (var p in other.WorldPaths())
				for (int i = 0; i < p.Length; i++)
					if (Distance(c.Center, p[i], p[(i + 1) % p.Length]) <= c.WorldRadius) return true;
			return false;
		}

		static float Distance(Vector2 p, Vector2 a, Vector2 b)
		{
			var ab = b - a;
			float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / ab.sqrMagnitude);
			return (a + ab * t - p).magnitude;
		}

		static float Side(Vector2 a, Vector2 b, Vector2 c) => (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d) =>
			Side(a, b, c) * Side(a, b, d) <= 0 && Side(c, d, a) * Side(c, d, b) <= 0 &&
			Mathf.Max(a.x, b.x) >= Mathf.Min(c.x, d.x) && Mathf.Max(c.x, d.x) >= Mathf.Min(a.x, b.x) &&
			Mathf.Max(a.y, b.y) >= Mathf.Min(c.y, d.y) && Mathf.Max(c.y, d.y) >= Mathf.Min(a.y, b.y);
	}
}
