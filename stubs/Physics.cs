// Stand-in for Unity (UnityEngine): plain 2D physics. Bodies move by their velocity; a moving
// body's collider that overlaps another is pushed out of it and bounced while it moves into it;
// both objects get OnCollisionEnter2D on the first touch. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.position + Vector3.Scale(transform.lossyScale, offset), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius { get { return radius * Math.Abs(transform.lossyScale.x); } }

		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(2, 2, 0) * worldRadius); } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 centroid;
		internal float distance;
	}

	public static class LayerMask
	{
		private static readonly List<string> names = new List<string> { "Default" };

		// Names are numbered on first use.
		public static int NameToLayer(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}

		public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n)); }
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static Vector2 gravity;

		public static void IgnoreCollision(Collider2D a, Collider2D b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		private static List<Collider2D> Colliders(bool triggers)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
				.Where(c => c.enabled && (triggers || !c.isTrigger)).ToList();
		}

		// The colliders on the mask's layers that the ray crosses, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (d.sqrMagnitude == 0) return hits.ToArray();
			foreach (Collider2D c in Colliders(true).Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float t;
				if (c is CircleCollider2D circle)
				{
					Vector2 m = origin - (Vector2)circle.transform.position;
					float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - circle.worldRadius * circle.worldRadius, disc = b * b - cc;
					if (disc < 0) continue;
					t = Math.Max(0, -b - (float)Math.Sqrt(disc));
					if (-b + Math.Sqrt(disc) < 0) continue;
				}
				else
				{
					Bounds box = c.bounds;
					float near = 0, far = distance;
					for (int axis = 0; axis < 2; axis++)
					{
						float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
						float lo = axis == 0 ? box.min.x : box.min.y, hi = axis == 0 ? box.max.x : box.max.y;
						if (Math.Abs(v) < 1e-6f) { if (o < lo || o > hi) far = -1; continue; }
						float t1 = (lo - o) / v, t2 = (hi - o) / v;
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
					if (near > far) continue;
					t = near;
				}
				if (t > distance) continue;
				Vector2 point = origin + d * t;
				hits.Add(new RaycastHit2D { collider = c, point = point, centroid = point, distance = t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// Whether circle a overlaps collider b; the normal points from b towards a.
		private static bool Overlap(CircleCollider2D a, Collider2D b, out Vector2 normal, out Vector2 point, out float depth)
		{
			Vector2 ca = a.transform.position;
			float r = a.worldRadius;
			if (b is CircleCollider2D circle)
			{
				Vector2 d = ca - (Vector2)circle.transform.position;
				normal = d.sqrMagnitude > 0 ? d.normalized : new Vector2(1, 0);
				point = (Vector2)circle.transform.position + normal * circle.worldRadius;
				depth = r + circle.worldRadius - d.magnitude;
				return depth > 0;
			}
			Bounds box = b.bounds;
			Vector2 q = new Vector2(Mathf.Clamp(ca.x, box.min.x, box.max.x), Mathf.Clamp(ca.y, box.min.y, box.max.y));
			if (q.x != ca.x || q.y != ca.y)
			{
				normal = (ca - q).normalized;
				point = q;
				depth = r - (ca - q).magnitude;
				return depth > 0;
			}
			// The centre is inside the box: out through the nearest side.
			float[] gaps = { ca.x - box.min.x, box.max.x - ca.x, ca.y - box.min.y, box.max.y - ca.y };
			int side = Array.IndexOf(gaps, gaps.Min());
			normal = new[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) }[side];
			point = ca + normal * gaps[side];
			depth = r + gaps[side];
			return true;
		}

		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
				body.transform.position += (Vector3)(body.velocity * deltaTime);

			List<Collider2D> colliders = Colliders(false);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			// Bodies against bodies first, then against colliders without a body, so that no push
			// between bodies leaves a body in a wall.
			foreach (bool statics in new[] { false, true })
			foreach (CircleCollider2D a in colliders.OfType<CircleCollider2D>().Where(c => c.GetComponent<Rigidbody2D>() != null))
			{
				Rigidbody2D ra = a.GetComponent<Rigidbody2D>();
				foreach (Collider2D b in colliders.Where(c => (c.GetComponent<Rigidbody2D>() == null) == statics))
				{
					Rigidbody2D rb = b.GetComponent<Rigidbody2D>();
					Vector2 n, point;
					float depth;
					if (a == b || ignored.Contains((a, b)) || (rb != null && b is CircleCollider2D && now.Contains((b, a))) || !Overlap(a, b, out n, out point, out depth))
						continue;
					now.Add((a, b));
					bool first = !touching.Contains((a, b)) && !touching.Contains((b, a));
					// Overlapping colliders are pushed apart; two bodies share the push. A body that runs
					// into a wall is put back as far from its face as it ran in, as a bounce would; one
					// that stays pressed on it is put on the face.
					Vector2 va = ra.velocity, vb = rb != null ? rb.velocity : Vector2.zero;
					float ran = first ? Math.Min(depth, Math.Max(0, -Vector2.Dot(va, n)) * deltaTime) : 0;
					a.transform.position += (Vector3)(n * (rb == null ? depth + ran : depth / 2));
					if (rb != null)
						b.transform.position -= (Vector3)(n * (depth / 2));
					ra.velocity = Bounce(va, vb, n);
					if (rb != null)
						rb.velocity = Bounce(vb, va, -n);
					if (!first)
						continue;
					b.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point, normal = -n } } });
					a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point, normal = n } } });
				}
			}
			touching = now;
		}

		// A body moving into the other is reflected about the normal, plus the other's velocity.
		private static Vector2 Bounce(Vector2 v, Vector2 other, Vector2 n)
		{
			Vector2 relative = v - other;
			float into = Vector2.Dot(relative, n);
			return into < 0 ? relative - n * (2 * into) + other : v;
		}
	}
}
