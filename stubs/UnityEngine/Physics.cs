// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Physics2D, RaycastHit2D,
// Collision2D): a stand-in with boxes only. Bodies fall under gravity and stand, with friction, on solid
// colliders that have no body; overlaps send trigger and collision messages; queries test boxes against
// circles, boxes and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Step moves each active Rigidbody2D under gravity, pushes its solid colliders out of solid
	/// colliders that have no body, then tests every pair of enabled colliders for box overlap. A
	/// pair that overlaps now but was not in the contact set gets enter messages, and the set is
	/// then replaced. Queries keep colliders on the mask's layers and test their axis-aligned
	/// bounds.
	/// </summary>
	public class Collider2D : Behaviour
	{
		static int nextId;
		internal int id = ++nextId;

		internal void NewId() => id = ++nextId;

		public bool isTrigger;

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		/// <summary>The world box: position plus offset, size times the absolute scale.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				// The offset is added unscaled and rotation is ignored, unlike Unity, where the
				// offset is local and the bounds enclose the rotated box.
				return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
			}
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1;
		/// <summary>A force acts over one fixed step on a mass of 1.</summary>
		public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const float Gravity = -9.81f;
		const float Friction = 0.4f;
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		internal static void Clear() => contacts.Clear();

		internal static void Forget(GameObject go)
		{
			var ids = go.components.OfType<Collider2D>().Select(c => c.id).ToList();
			contacts.RemoveWhere(k => ids.Contains(k.Item1) || ids.Contains(k.Item2));
		}

		static List<GameObject> Active() => Engine.AllObjects.Where(o => o.activeInHierarchy).ToList();

		static List<Collider2D> Colliders(List<GameObject> active) =>
			active.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

		static Rigidbody2D BodyOf(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t._parent)
			{
				var b = t.gameObject.GetComponent<Rigidbody2D>();
				if (b != null) return b;
			}
			return null;
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

		/// <summary>One fixed step: integrate bodies, push them out of static solids, then send the enter messages.</summary>
		internal static void Step(float dt)
		{
			List<GameObject> active = Active();
			List<Collider2D> all = Colliders(active);
			var bodies = active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
			List<Collider2D> statics = all.Where(c => !c.isTrigger && BodyOf(c) == null).ToList();
			foreach (Rigidbody2D body in bodies)
			{
				body.velocity += new Vector2(0, Gravity * body.gravityScale * dt);
				body.transform.position += (Vector3)(body.velocity * dt);
				foreach (Collider2D mine in body.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger))
					foreach (Collider2D other in statics)
						PushOut(body, mine, other);
			}

			var now = new HashSet<(int, int)>();
			var events = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
					Rigidbody2D ba = BodyOf(a), bb = BodyOf(b);
					if (ba != null && ba == bb) continue;
					var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					now.Add(key);
					if (!contacts.Contains(key)) events.Add((a, b));
				}
			contacts = now;
			foreach (var (a, b) in events)
			{
				// Trigger messages go out even if neither collider has a body, unlike Unity, which
				// needs one; only enter messages are sent, never Stay or Exit.
				if (a.isTrigger || b.isTrigger)
				{
					Deliver(a.gameObject, "OnTriggerEnter2D", b);
					Deliver(b.gameObject, "OnTriggerEnter2D", a);
				}
				else if (BodyOf(a) != null || BodyOf(b) != null)
				{
					Deliver(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
					Deliver(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static void Deliver(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToList())
				if (Engine.Runs(c)) Engine.Send(c, message, arg);
		}

		static void PushOut(Rigidbody2D body, Collider2D mine, Collider2D other)
		{
			Bounds a = mine.bounds, b = other.bounds;
			float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
			float oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
			if (ox <= 0 || oy <= 0) return;
			// Friction of Unity's default material (0.4): the contact slows the sliding speed by 0.4
			// times the speed it stops along the normal, so a body that lands comes to rest.
			Vector2 v = body.velocity;
			if (oy <= ox)
			{
				float dir = a.center.y >= b.center.y ? 1 : -1;
				body.transform.position += new Vector3(0, oy * dir, 0);
				if (v.y * dir < 0) { v.x = Mathf.MoveTowards(v.x, 0, Friction * Math.Abs(v.y)); v.y = 0; }
			}
			else
			{
				float dir = a.center.x >= b.center.x ? 1 : -1;
				body.transform.position += new Vector3(ox * dir, 0, 0);
				if (v.x * dir < 0) { v.y = Mathf.MoveTowards(v.y, 0, Friction * Math.Abs(v.x)); v.x = 0; }
			}
			body.velocity = v;
		}

		static IEnumerable<Collider2D> OnLayers(int layerMask) => Colliders(Active()).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

		static bool CircleHits(Bounds b, Vector2 c, float r)
		{
			float x = Mathf.Clamp(c.x, b.min.x, b.max.x), y = Mathf.Clamp(c.y, b.min.y, b.max.y);
			return (x - c.x) * (x - c.x) + (y - c.y) * (y - c.y) <= r * r;
		}

		/// <summary>With zero distance, the overlap of a circle; the nearest collider comes first.</summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -1) =>
			OnLayers(layerMask).Where(c => CircleHits(c.bounds, origin, radius))
				.Select(c => new RaycastHit2D { collider = c, point = origin })
				.OrderBy(h => ((Vector2)h.collider.bounds.center - origin).sqrMagnitude).ToArray();

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -1) =>
			CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();

		/// <summary>The overlap of a box at origin.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
		{
			var box = new Bounds(origin, size);
			// Angle, direction and distance are ignored and the first overlapping collider in list
			// order is returned, unlike Unity, which sweeps the box and returns the nearest hit.
			Collider2D c = OnLayers(layerMask).FirstOrDefault(x => Overlap(x.bounds, box));
			return new RaycastHit2D { collider = c, point = origin };
		}

		/// <summary>Every collider the ray crosses within distance, nearest first, with the point where it enters.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (Collider2D c in OnLayers(layerMask))
			{
				Bounds b = c.bounds;
				float enter = 0, exit = distance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit)) continue;
				hits.Add(new RaycastHit2D { collider = c, point = origin + d * enter });
			}
			return hits.OrderBy(h => (h.point - origin).sqrMagnitude).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}
}
