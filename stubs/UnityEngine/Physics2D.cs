// Stand-in for the Unity engine: 2D colliders, bodies and joints, and the Physics2D queries computed
// from the enabled colliders' shapes in world space. There are no dynamics: bodies only hold their
// values; the host moves objects where the physics engine would have carried them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType;
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (bodyType != RigidbodyType2D.Dynamic) return;
			// Velocity changes at once, and Force mode is scaled by Time.deltaTime. Unity instead
			// accumulates the force and applies it at the next physics step over the fixed time
			// step, so velocity read just after the call is not the same.
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
	}

	public class WheelJoint2D : Behaviour
	{
		/// <summary>
		/// Unity exposes motor as a property returning the struct, so a new motorSpeed must be
		/// written back by assigning the whole JointMotor2D there. Here it is a field, so a change
		/// in place sticks.
		/// </summary>
		public JointMotor2D motor;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float distance { get; set; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		// The shape in world space: a closed outline (box, polygon) or a circle.
		internal abstract bool IsCircle { get; }
		internal virtual List<Vector2[]> WorldPaths() { return null; }
		internal virtual Vector2 WorldCenter() { return Vector2.zero; }
		internal virtual float WorldRadius() { return 0f; }

		public Bounds bounds
		{
			get
			{
				if (IsCircle)
				{
					float r = WorldRadius();
					return new Bounds(WorldCenter(), new Vector3(2f * r, 2f * r, 0f));
				}
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				foreach (Vector2[] path in WorldPaths())
				{
					foreach (Vector2 p in path)
					{
						minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
						minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
					}
				}
				if (minX > maxX) return new Bounds(transform.position, Vector3.zero);
				return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
			}
		}

		/// <summary>
		/// The answer comes from the shapes' current distance, with a 0.01 tolerance, computed at
		/// call time. Unity reports contacts found in the last physics step, so moving an object
		/// and asking at once can give a different result.
		/// </summary>
		public bool IsTouching(Collider2D other)
		{
			if (other == null || !Physics2D.Active(this) || !Physics2D.Active(other)) return false;
			return Physics2D.ShapeDistance(this, other) <= 0.01f;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override bool IsCircle { get { return false; } }

		internal override List<Vector2[]> WorldPaths()
		{
			Vector2 h = size / 2f;
			Vector2[] corners = { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
			Vector2[] world = new Vector2[4];
			for (int i = 0; i < 4; i++) world[i] = transform.TransformPoint(corners[i] + offset);
			return new List<Vector2[]> { world };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool IsCircle { get { return true; } }
		internal override Vector2 WorldCenter() { return transform.TransformPoint(offset); }

		internal override float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]>();

		internal override bool IsCircle { get { return false; } }
		public void SetPath(int index, Vector2[] points)
		{
			while (paths.Count <= index) paths.Add(new Vector2[0]);
			paths[index] = (Vector2[])points.Clone();
		}

		internal override List<Vector2[]> WorldPaths()
		{
			List<Vector2[]> list = new List<Vector2[]>();
			foreach (Vector2[] path in paths)
			{
				Vector2[] world = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++) world[i] = transform.TransformPoint(path[i] + offset);
				list.Add(world);
			}
			return list;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool queriesHitTriggers = true;

		internal static bool Active(Collider2D c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static List<Collider2D> Colliders(int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Object o in EngineHost.FindAll(typeof(Collider2D)))
			{
				Collider2D c = (Collider2D)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && !queriesHitTriggers) continue;
				list.Add(c);
			}
			return list;
		}

		// ---- geometry ----

		static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b, out Vector2 closest)
		{
			Vector2 ab = b - a;
			float len2 = ab.sqrMagnitude;
			float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
			closest = a + ab * t;
			return Vector2.Distance(p, closest);
		}

		static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			{
				if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
					p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		/// <summary>Distance from a point to the shape: 0 inside it.</summary>
		internal static float DistanceTo(Collider2D c, Vector2 p)
		{
			Vector2 closest;
			return DistanceTo(c, p, out closest);
		}

		static float DistanceTo(Collider2D c, Vector2 p, out Vector2 closest)
		{
			if (c.IsCircle)
			{
				Vector2 center = c.WorldCenter();
				float r = c.WorldRadius();
				float d = Vector2.Distance(p, center);
				closest = d > 0f ? center + (p - center) * (r / d) : center;
				return Math.Max(0f, d - r);
			}
			float best = float.MaxValue;
			closest = p;
			foreach (Vector2[] path in c.WorldPaths())
			{
				if (path.Length < 2) continue;
				if (path.Length > 2 && Inside(p, path))
				{
					closest = p;
					return 0f;
				}
				for (int i = 0; i < path.Length; i++)
				{
					Vector2 q;
					float d = SegmentDistance(p, path[i], path[(i + 1) % path.Length], out q);
					if (d < best)
					{
						best = d;
						closest = q;
					}
				}
			}
			return best;
		}

		static float RayCircle(Vector2 o, Vector2 d, Vector2 center, float r)
		{
			Vector2 m = o - center;
			float b = Vector2.Dot(m, d);
			float c = m.sqrMagnitude - r * r;
			if (c <= 0f) return 0f;
			float disc = b * b - c;
			if (b > 0f || disc < 0f) return float.MaxValue;
			return -b - (float)Math.Sqrt(disc);
		}

		static float RaySegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a;
			float den = d.x * e.y - d.y * e.x;
			if (Math.Abs(den) < 1e-9f) return float.MaxValue;
			Vector2 w = a - o;
			float t = (w.x * e.y - w.y * e.x) / den;
			float s = (w.x * d.y - w.y * d.x) / den;
			return t >= 0f && s >= 0f && s <= 1f ? t : float.MaxValue;
		}

		/// <summary>How far a circle of this radius moves along the unit direction before it touches the shape.</summary>
		static float Cast(Collider2D c, Vector2 o, Vector2 d, float radius)
		{
			if (DistanceTo(c, o) <= radius) return 0f;
			if (c.IsCircle) return RayCircle(o, d, c.WorldCenter(), c.WorldRadius() + radius);
			float best = float.MaxValue;
			foreach (Vector2[] path in c.WorldPaths())
			{
				for (int i = 0; i < path.Length; i++)
				{
					Vector2 a = path[i], b = path[(i + 1) % path.Length];
					best = Math.Min(best, RayCircle(o, d, a, radius));
					Vector2 e = b - a;
					Vector2 n = new Vector2(-e.y, e.x).normalized * radius;
					best = Math.Min(best, RaySegment(o, d, a + n, b + n));
					best = Math.Min(best, RaySegment(o, d, a - n, b - n));
				}
			}
			return best;
		}

		internal static float ShapeDistance(Collider2D a, Collider2D b)
		{
			if (a.IsCircle) return Math.Max(0f, DistanceTo(b, a.WorldCenter()) - a.WorldRadius());
			if (b.IsCircle) return Math.Max(0f, DistanceTo(a, b.WorldCenter()) - b.WorldRadius());
			float best = float.MaxValue;
			foreach (Vector2[] path in a.WorldPaths())
			{
				foreach (Vector2 p in path) best = Math.Min(best, DistanceTo(b, p));
			}
			foreach (Vector2[] path in b.WorldPaths())
			{
				foreach (Vector2 p in path) best = Math.Min(best, DistanceTo(a, p));
			}
			foreach (Vector2[] pa in a.WorldPaths())
			{
				foreach (Vector2[] pb in b.WorldPaths())
				{
					for (int i = 0; i < pa.Length; i++)
					{
						Vector2 a0 = pa[i], a1 = pa[(i + 1) % pa.Length];
						for (int j = 0; j < pb.Length; j++)
						{
							float t = RaySegment(a0, (a1 - a0).normalized, pb[j], pb[(j + 1) % pb.Length]);
							if (t <= (a1 - a0).magnitude) return 0f;
						}
					}
				}
			}
			return best;
		}

		// ---- queries ----

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				if (DistanceTo(c, point) <= radius) list.Add(c);
			}
			return list.ToArray();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
		{
			Collider2D[] all = OverlapCircleAll(point, radius);
			int n = Math.Min(all.Length, results.Length);
			Array.Copy(all, results, n);
			return n;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapCircleAll(point, 0f); }

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
		{
			return CircleCastAll(origin, radius, direction, distance, DefaultRaycastLayers);
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			bool moves = d.sqrMagnitude > 0.5f && !float.IsNaN(d.x) && distance > 0f;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float t = moves ? Cast(c, origin, d, radius) : (DistanceTo(c, origin) <= radius ? 0f : float.MaxValue);
				if (t > (moves ? distance : 0f)) continue;
				Vector2 center = origin + d * (moves ? t : 0f), point;
				DistanceTo(c, center, out point);
				RaycastHit2D hit = new RaycastHit2D();
				hit.collider = c;
				hit.point = point;
				hit.distance = t;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			return CircleCastAll(origin, 0f, direction, distance);
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance);
			int n = Math.Min(all.Length, results.Length);
			Array.Copy(all, results, n);
			return n;
		}
	}
}
