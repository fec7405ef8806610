// Stand-in for the Unity engine: physics (layers, axis-aligned boxes, circles and spheres, queries, trigger messages).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Layer names: a fixed table standing in for the project's layer settings.</summary>
	public struct LayerMask
	{
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ground", "UnpathableGround", "Player", "Enemy", "EnemyGuard", "WonderHoop", "Explosion" };

		/// <summary>The layer index for a name, or -1 when no layer has it.</summary>
		public static int NameToLayer(string layerName)
		{
			return layerName == "" ? -1 : System.Array.IndexOf(names, layerName);
		}

	}

	/// <summary>A world-space shape: a box of half-size h around c, grown by radius r (a box has r 0, a circle or sphere has h 0).</summary>
	internal struct Shape
	{
		public Vector3 c, h;
		public float r;

		/// <summary>True when the two shapes overlap (touching is not enough); flat ignores z.</summary>
		public static bool Overlap(Shape a, Shape b, bool flat)
		{
			float gx = Mathf.Abs(a.c.x - b.c.x) - a.h.x - b.h.x;
			float gy = Mathf.Abs(a.c.y - b.c.y) - a.h.y - b.h.y;
			float gz = flat ? -1f : Mathf.Abs(a.c.z - b.c.z) - a.h.z - b.h.z;
			float r = a.r + b.r;
			if (r == 0f) return gx < 0f && gy < 0f && gz < 0f;
			gx = Mathf.Max(gx, 0f); gy = Mathf.Max(gy, 0f); gz = Mathf.Max(gz, 0f);
			return gx * gx + gy * gy + gz * gz < r * r;
		}

		/// <summary>Scale of a transform in the world: the product of local scales up the parent chain.</summary>
		public static Vector3 Scale(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent)
			{
				s.x *= Mathf.Abs(t.localScale.x); s.y *= Mathf.Abs(t.localScale.y); s.z *= Mathf.Abs(t.localScale.z);
			}
			return s;
		}

		public static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = Scale(t);
			Shape sh = new Shape();
			sh.c = t.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			sh.h = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f;
			return sh;
		}

		public static Shape Ball(Transform t, Vector3 center, float radius, bool flat)
		{
			Vector3 s = Scale(t);
			Shape sh = new Shape();
			sh.c = t.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			sh.r = radius * Mathf.Max(Mathf.Max(s.x, s.y), flat ? 0f : s.z);
			return sh;
		}
	}

	/// <summary>Base of the 2D colliders.</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract Shape shape { get; }

		/// <summary>The world box around the collider.</summary>
		public Bounds bounds
		{
			get { Shape s = shape; return new Bounds(s.c, (s.h + new Vector3(s.r, s.r, 0f)) * 2f); }
		}
	}

	/// <summary>A 2D box; center (offset from the object) and size are in local units.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public Vector2 size = Vector2.one;

		internal override Shape shape { get { return Shape.Box(transform, center, new Vector3(size.x, size.y, 0f)); } }
	}

	/// <summary>A 2D circle; the radius grows with the larger of the x and y scale.</summary>
	public class CircleCollider2D : Collider2D
	{
		public Vector2 center = Vector2.zero;
		public float radius = 0.5f;

		internal override Shape shape { get { return Shape.Ball(transform, center, radius, true); } }
	}

	/// <summary>Base of the 3D colliders.</summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Shape shape { get; }
	}

	/// <summary>A 3D box.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape shape { get { return Shape.Box(transform, center, size); } }
	}

	/// <summary>A 3D body. Nothing pushes it (no gravity or forces); its velocity is how fast it moved over the last fixed step.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		Vector3 velocityNow, lastPosition;
		bool tracked;

		public Vector3 velocity { get { return isKinematic ? Vector3.zero : velocityNow; } }

		internal void Track(float dt)
		{
			Vector3 p = transform.position;
			velocityNow = tracked ? (p - lastPosition) / dt : Vector3.zero;
			lastPosition = p;
			tracked = true;
		}
	}

	/// <summary>What OnCollisionStay receives: the other collider.</summary>
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	/// <summary>The result of a 2D raycast; true when something was hit.</summary>
	public struct RaycastHit2D
	{
		public Vector2 point;
		public float distance;
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	/// <summary>2D queries.</summary>
	public static class Physics2D
	{
		/// <summary>The nearest collider on a layer in layerMask along the ray (the direction is normalised), within distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			RaycastHit2D best = new RaycastHit2D();
			foreach (Collider2D c in PhysicsWorld.Live<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Hit(c.shape, origin, d);
				if (t >= 0f && t <= distance && (best.collider == null || t < best.distance))
				{
					best.collider = c; best.distance = t; best.point = origin + d * t;
				}
			}
			return best;
		}

		/// <summary>Fills results with the colliders on a layer in layerMask that overlap the box with corners a and b; returns how many.</summary>
		public static int OverlapAreaNonAlloc(Vector2 a, Vector2 b, Collider2D[] results, int layerMask)
		{
			Shape area = new Shape();
			area.c = (a + b) * 0.5f;
			area.h = new Vector3(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y), 0f) * 0.5f;
			int n = 0;
			foreach (Collider2D c in PhysicsWorld.Live<Collider2D>())
			{
				if (n == results.Length) break;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Shape.Overlap(area, c.shape, true)) results[n++] = c;
			}
			return n;
		}

		/// <summary>Distance along a unit ray to where it enters the shape (0 when it starts inside), or -1.</summary>
		static float Hit(Shape s, Vector2 o, Vector2 d)
		{
			if (s.r > 0f)
			{
				Vector2 m = o - (Vector2)s.c;
				float b = m.x * d.x + m.y * d.y, c = m.sqrMagnitude - s.r * s.r;
				if (c <= 0f) return 0f;
				float disc = b * b - c;
				return b > 0f || disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
			}
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y;
				float lo = (i == 0 ? s.c.x - s.h.x : s.c.y - s.h.y), hi = (i == 0 ? s.c.x + s.h.x : s.c.y + s.h.y);
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi) return -1f;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}
	}

	/// <summary>3D queries.</summary>
	public static class Physics
	{
		/// <summary>Every 3D collider that overlaps the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			Shape ball = new Shape();
			ball.c = position; ball.r = radius;
			List<Collider> found = new List<Collider>();
			foreach (Collider c in PhysicsWorld.Live<Collider>())
				if (Shape.Overlap(ball, c.shape, false)) found.Add(c);
			return found.ToArray();
		}
	}

	/// <summary>The fixed-step part: tracks rigidbody velocities and sends trigger and collision messages for overlapping pairs.</summary>
	internal static class PhysicsWorld
	{
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		/// <summary>The enabled components of type T on active scene objects.</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (T c in go.GetComponents<T>())
				{
					Behaviour b = c as Behaviour;
					Collider c3 = c as Collider;
					if ((b == null || b.enabled) && (c3 == null || c3.enabled)) list.Add(c);
				}
			}
			return list;
		}

		internal static void Step()
		{
			foreach (Rigidbody body in Live<Rigidbody>()) body.Track(Time.fixedDeltaTime);

			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
			List<Collider2D> flat = Live<Collider2D>();
			for (int i = 0; i < flat.Count; i++)
				for (int j = i + 1; j < flat.Count; j++)
					if ((flat[i].isTrigger || flat[j].isTrigger) && flat[i].gameObject != flat[j].gameObject && Shape.Overlap(flat[i].shape, flat[j].shape, true))
						now.Add((flat[i], flat[j]));
			List<Collider> solid = Live<Collider>();
			for (int i = 0; i < solid.Count; i++)
				for (int j = i + 1; j < solid.Count; j++)
					if (solid[i].gameObject != solid[j].gameObject && Shape.Overlap(solid[i].shape, solid[j].shape, false))
						now.Add((solid[i], solid[j]));

			foreach ((Component, Component) pair in now)
				Tell(pair.Item1, pair.Item2, touching.Contains(pair) ? "Stay" : "Enter");
			foreach ((Component, Component) pair in touching)
				if (!now.Contains(pair)) Tell(pair.Item1, pair.Item2, "Exit");
			touching = now;
		}

		/// <summary>Sends OnTrigger&lt;phase&gt;[2D] or OnCollision&lt;phase&gt; to both sides, each with the other.</summary>
		static void Tell(Component a, Component b, string phase)
		{
			Collider a3 = a as Collider, b3 = b as Collider;
			if (a3 == null)
			{
				Send(a, "OnTrigger" + phase + "2D", b);
				Send(b, "OnTrigger" + phase + "2D", a);
			}
			else if (a3.isTrigger || b3.isTrigger)
			{
				Send(a, "OnTrigger" + phase, b);
				Send(b, "OnTrigger" + phase, a);
			}
			else
			{
				Collision hitB = new Collision(), hitA = new Collision();
				hitB.collider = b3; hitA.collider = a3;
				Send(a, "OnCollision" + phase, hitB);
				Send(b, "OnCollision" + phase, hitA);
			}
		}

		static void Send(Component to, string message, object arg)
		{
			if (to != null) Engine.Send(to.gameObject, message, arg);
		}
	}
}
