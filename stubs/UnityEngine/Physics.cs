// Stand-in for Unity's 3D physics: Collider, BoxCollider, Rigidbody (gravity, explosion force) simply integrated each fixed step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		internal override void Attach(GameObject go) { base.Attach(go); all.Add(this); }

		internal bool Live => !destroyed && gameObject != null && gameObject.activeInHierarchy;
		internal static IEnumerable<Collider> Active { get { all.RemoveAll(c => c.destroyed); return all.Where(c => c.Live).ToList(); } }

		internal virtual Vector3 LocalCenter => Vector3.zero;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		Vector3? centerSet, sizeSet;

		// Unset, the box fits the mesh (or sprite) on the same object, as Unity fits a new collider.
		Bounds Fit
		{
			get
			{
				var mesh = GetComponent<MeshFilter>()?.sharedMesh;
				if (mesh != null) return mesh.bounds;
				var sprite = GetComponent<SpriteRenderer>()?.sprite;
				if (sprite != null) return sprite.bounds;
				return new Bounds(Vector3.zero, Vector3.one);
			}
		}

		public Vector3 center { get => centerSet ?? Fit.center; set => centerSet = value; }
		public Vector3 size { get => sizeSet ?? Fit.size; set => sizeSet = value; }

		internal override Vector3 LocalCenter => center;
		public override Bounds bounds => Renderer.ToWorld(transform, new Bounds(center, size));
	}

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();
		internal override void Attach(GameObject go) { base.Attach(go); all.Add(this); }

		Vector3 force;

		public Vector3 velocity { get; set; }

		// The collider's centre in the world (the object's position without a collider).
		Vector3 CenterOfMass
		{
			get
			{
				var c = GetComponent<Collider>();
				return c != null ? transform.TransformPoint(c.LocalCenter) : transform.position;
			}
		}

		// A force along the line from the explosion to the body's centre, falling off linearly to 0 at
		// the radius; applied over the next fixed step.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var d = CenterOfMass - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			var dir = dist > 1e-5f ? d / dist : Vector3.up;
			float scale = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			force += dir * (explosionForce * scale);
		}

		// A body of mass 1 under gravity.
		internal void Step(float dt)
		{
			velocity = velocity + force * dt + Physics.gravity * dt;
			force = Vector3.zero;
			if (velocity != Vector3.zero) transform.position += velocity * dt;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			Engine.FixedStep += Step;
			Engine.Resetting += () =>
			{
				gravity = new Vector3(0, -9.81f, 0);
				Collider.all.Clear();
				Rigidbody.all.Clear();
			};
		}

		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			Rigidbody.all.RemoveAll(b => b.destroyed);
			foreach (var body in Rigidbody.all.ToList())
				if (!body.destroyed && body.gameObject.activeInHierarchy) body.Step(dt);
		}
	}
}
