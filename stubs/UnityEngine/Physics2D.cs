// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by their velocity, and overlapping collider
// bounds raise the trigger and collision messages each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Static }
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		public bool simulated = true;
		public RigidbodyType2D bodyType;

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Bounds bounds { get { return WorldBounds(); } }
		internal abstract Bounds WorldBounds();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(offset);
			return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			Vector3 c = transform.TransformPoint(offset);
			return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(2f * r, 2f * r, 0f));
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
		public Collider2D collider;
		public Collider2D otherCollider;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public static class Physics2D
	{
		static readonly Dictionary<(Collider2D, Collider2D), bool> s_Contacts = new Dictionary<(Collider2D, Collider2D), bool>();
		static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		internal static bool Overlaps(Collider2D a, Collider2D b)
		{
			Bounds x = a.bounds, y = b.bounds;
			// Only axis-aligned world bounds are compared, so a circle tests as its square and
			// rotation is ignored, whereas Unity tests the actual collider shapes.
			return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Engine.LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && CircleHits(c.bounds, point, radius)).ToArray();
		}

		static bool CircleHits(Bounds b, Vector2 p, float r)
		{
			float dx = p.x - Mathf.Clamp(p.x, b.min.x, b.max.x), dy = p.y - Mathf.Clamp(p.y, b.min.y, b.max.y);
			return dx * dx + dy * dy <= r * r;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D body in Engine.LiveBodies())
				if (body.simulated && body.bodyType != RigidbodyType2D.Static)
				{
					if (!body.isKinematic && body.bodyType == RigidbodyType2D.Dynamic)
						body.velocity += gravity * body.gravityScale * dt;
					body.transform.position += (Vector3)(body.velocity * dt);
				}

			List<Collider2D> cols = Engine.LiveColliders().ToList();
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || s_Ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Overlaps(a, b))
						continue;
					// Overlaps only raise messages here; Unity's solver also pushes non-trigger
					// dynamic bodies apart, while here they keep moving through each other.
					now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			foreach (var pair in now)
			{
				bool was = s_Contacts.ContainsKey(pair.Key);
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, was ? "Stay" : "Enter");
			}
			foreach (var pair in s_Contacts.ToList())
				if (!now.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2)
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
			s_Contacts.Clear();
			foreach (var pair in now)
				s_Contacts[pair.Key] = pair.Value;
		}

		static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}

		static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy)
				return;
			object arg = other;
			if (!trigger)
			{
				Vector2 p = (self.bounds.center + other.bounds.center) / 2f;
				arg = new Collision2D
				{
					collider = other,
					otherCollider = self,
					contacts = new[] { new ContactPoint2D { point = p, normal = ((Vector2)(self.transform.position - other.transform.position)).normalized, collider = other, otherCollider = self } },
				};
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
				if (m.m_Awoken)
					Engine.Message(m, message, arg);
		}
	}
}
