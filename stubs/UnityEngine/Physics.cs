// Stand-in for UnityEngine's physics (colliders, Rigidbody, queries, contact messages): axis-aligned boxes, no PhysX.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		internal static float MaxAbs(Vector3 v)
		{
			return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 half = Vector3.Scale(Abs(Vector3.Scale(size, t.lossyScale)), new Vector3(0.5f, 0.5f, 0.5f));
			Quaternion r = t.rotation;
			Vector3 extents = Abs(r * new Vector3(half.x, 0f, 0f)) + Abs(r * new Vector3(0f, half.y, 0f)) + Abs(r * new Vector3(0f, 0f, half.z));
			return new Bounds(t.TransformPoint(center), extents * 2f);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds WorldBounds()
		{
			float r = Math.Abs(radius) * MaxAbs(transform.lossyScale);
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 s = Abs(t.lossyScale);
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
			float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
			float r = Math.Abs(radius) * across;
			float segment = Math.Max(Math.Abs(height) * along * 0.5f - r, 0f);
			Vector3 extents = Abs(t.rotation * axis) * segment + new Vector3(r, r, r);
			return new Bounds(t.TransformPoint(center), extents * 2f);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal float mass = 1f;
		Vector3 pendingAcceleration;
		Vector3 pendingVelocity;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					pendingAcceleration += force / mass;
					break;
				case ForceMode.Acceleration:
					pendingAcceleration += force;
					break;
				case ForceMode.Impulse:
					pendingVelocity += force / mass;
					break;
				default:
					pendingVelocity += force;
					break;
			}
		}

		internal Vector3 Freeze(Vector3 v)
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
			{
				v.x = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
			{
				v.y = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
			{
				v.z = 0f;
			}
			return v;
		}

		/// <summary>
		/// Bodies here only move and never turn: there is no angular velocity, so the
		/// FreezeRotation flags do nothing, whereas under PhysX contacts and torques can spin a
		/// body.
		/// </summary>
		internal void Integrate(float dt)
		{
			Vector3 accel = pendingAcceleration;
			Vector3 dv = pendingVelocity;
			pendingAcceleration = Vector3.zero;
			pendingVelocity = Vector3.zero;
			if (isKinematic)
			{
				return;
			}
			Vector3 v = velocity + accel * dt + dv;
			if (useGravity)
			{
				v += Physics.gravity * dt;
			}
			velocity = Freeze(v);
			if (velocity.sqrMagnitude > 0f)
			{
				transform.position += velocity * dt;
			}
		}

		internal void Push(Vector3 normal, float depth)
		{
			Vector3 move = Freeze(normal * depth);
			if (move.sqrMagnitude > 0f)
			{
				transform.position += move;
			}
			float into = Vector3.Dot(velocity, normal);
			if (into < 0f)
			{
				velocity -= normal * into;
			}
			if (normal.y > 0f)
			{
				// Resting on something: the default material's friction (0.6) slows the sliding.
				Vector3 slide = new Vector3(velocity.x, 0f, velocity.z);
				float slowed = Math.Max(slide.magnitude - 0.6f * -Physics.gravity.y * Time.fixedDeltaTime, 0f);
				velocity = slide.normalized * slowed + new Vector3(0f, velocity.y, 0f);
			}
		}
	}

	public class Collision
	{
		Collider other;

		internal Collision(Collider other)
		{
			this.other = other;
		}

		public Collider collider
		{
			get { return other; }
		}

		public GameObject gameObject
		{
			get
			{
				Rigidbody body = other.attachedRigidbody;
				return body != null ? body.gameObject : other.gameObject;
			}
		}
	}

	public struct RaycastHit
	{
		Collider hitCollider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			hitCollider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Collider collider
		{
			get { return hitCollider; }
		}

		public Transform transform
		{
			get
			{
				if (hitCollider == null)
				{
					return null;
				}
				Rigidbody body = hitCollider.attachedRigidbody;
				return body != null ? body.transform : hitCollider.transform;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		readonly struct Pair : IEquatable<Pair>
		{
			public readonly Collider a;
			public readonly Collider b;
			public readonly bool trigger;

			public Pair(Collider a, Collider b, bool trigger)
			{
				bool swap = a.GetInstanceID() > b.GetInstanceID();
				this.a = swap ? b : a;
				this.b = swap ? a : b;
				this.trigger = trigger;
			}

			public bool Equals(Pair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b) && trigger == other.trigger;
			}

			public override bool Equals(object obj)
			{
				return obj is Pair p && Equals(p);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(a.GetInstanceID(), b.GetInstanceID(), trigger);
			}
		}

		struct Entry
		{
			public Collider collider;
			public Rigidbody body;
			public Bounds bounds;
		}

		static HashSet<Pair> contacts = new HashSet<Pair>();

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.Integrate(dt);
			}
			List<Entry> entries = new List<Entry>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled)
				{
					// Every collider takes part in contacts as its world axis-aligned box, so a
					// rotated box, a sphere or a capsule touches things its real shape would miss
					// in Unity.
					entries.Add(new Entry { collider = c, body = c.attachedRigidbody, bounds = c.WorldBounds() });
				}
			}
			entries.Sort((p, q) => p.bounds.min.x.CompareTo(q.bounds.min.x));
			List<Pair> found = new List<Pair>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry e = entries[i];
				float maxX = e.bounds.max.x;
				for (int j = i + 1; j < entries.Count && entries[j].bounds.min.x <= maxX; j++)
				{
					Entry f = entries[j];
					if ((e.body == null && f.body == null) || (e.body != null && e.body == f.body) || !e.bounds.Intersects(f.bounds))
					{
						continue;
					}
					bool trigger = e.collider.isTrigger || f.collider.isTrigger;
					if (!trigger && !IsDynamic(e.body) && !IsDynamic(f.body))
					{
						continue;
					}
					found.Add(new Pair(e.collider, f.collider, trigger));
				}
			}
			foreach (Pair p in found)
			{
				if (!p.trigger)
				{
					Separate(p.a, p.b);
				}
			}
			HashSet<Pair> previous = contacts;
			contacts = new HashSet<Pair>(found);
			foreach (Pair p in found)
			{
				string kind = previous.Contains(p) ? "Stay" : "Enter";
				Deliver(p, kind);
			}
			foreach (Pair p in previous)
			{
				if (!contacts.Contains(p) && Present(p.a) && Present(p.b))
				{
					Deliver(p, "Exit");
				}
			}
		}

		static bool IsDynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		static bool Present(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Separate(Collider a, Collider b)
		{
			Rigidbody ra = a.attachedRigidbody;
			Rigidbody rb = b.attachedRigidbody;
			ra = IsDynamic(ra) ? ra : null;
			rb = IsDynamic(rb) ? rb : null;
			Bounds ba = a.WorldBounds();
			Bounds bb = b.WorldBounds();
			Vector3 lo = Max(ba.min, bb.min);
			Vector3 hi = Min(ba.max, bb.max);
			Vector3 overlap = hi - lo;
			if (overlap.x <= 0f || overlap.y <= 0f || overlap.z <= 0f)
			{
				return;
			}
			Vector3 normal;
			float depth;
			bool up = Above(ba, bb);
			if (up || Above(bb, ba))
			{
				normal = up ? Vector3.up : -Vector3.up;
				depth = overlap.y;
			}
			else if (overlap.x <= overlap.z)
			{
				normal = ba.center.x >= bb.center.x ? Vector3.right : -Vector3.right;
				depth = overlap.x;
			}
			else
			{
				normal = ba.center.z >= bb.center.z ? Vector3.forward : -Vector3.forward;
				depth = overlap.z;
			}
			// Two dynamic bodies always split the push evenly, whatever their mass, while PhysX
			// weighs the response by mass and has no such fixed share.
			float share = ra != null && rb != null ? 0.5f : 1f;
			if (ra != null)
			{
				ra.Push(normal, depth * share);
			}
			if (rb != null)
			{
				rb.Push(-normal, depth * share);
			}
		}

		static bool Above(Bounds upper, Bounds lower)
		{
			// Standing on it: the centre over the other's top and the bottom over the other's centre (a box level
			// with a wall beside it is pushed sideways).
			return upper.center.y >= lower.max.y && upper.min.y > lower.center.y;
		}

		static void Deliver(Pair p, string kind)
		{
			string message = (p.trigger ? "OnTrigger" : "OnCollision") + kind;
			Send(p.a, p.b, message, p.trigger);
			Send(p.b, p.a, message, p.trigger);
		}

		static void Send(Collider self, Collider other, string message, bool trigger)
		{
			if (self == null || other == null)
			{
				return;
			}
			object arg = trigger ? (object)other : new Collision(other);
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			if (go.activeInHierarchy)
			{
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
			{
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		static IEnumerable<Collider> Queryable(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0)
				{
					yield return c;
				}
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
			{
				return false;
			}
			bool any = false;
			foreach (Collider c in Queryable(layerMask))
			{
				// The ray is tested against the collider's axis-aligned box, so spheres, capsules
				// and rotated boxes can be hit in empty corners, and the point and normal are
				// those of the box, not the real surface as in Unity.
				Bounds b = c.WorldBounds();
				float enter;
				Vector3 normal;
				if (Slab(origin, dir, b.min, b.max, out enter, out normal) && enter >= 0f && enter <= maxDistance && (!any || enter < hitInfo.distance))
				{
					hitInfo = new RaycastHit(c, origin + dir * enter, normal, enter);
					any = true;
				}
			}
			return any;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Queryable(layerMask))
			{
				// The sphere is tested against each collider's axis-aligned box, so colliders
				// whose true shape lies just outside the radius can still be returned, unlike
				// Unity.
				Bounds b = c.WorldBounds();
				Vector3 closest = Max(b.min, Min(b.max, position));
				if ((closest - position).sqrMagnitude <= radius * radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			Vector3 grow = new Vector3(radius, radius, radius);
			foreach (Collider c in Queryable(layerMask))
			{
				Bounds b = c.WorldBounds();
				// The sweep widens each box by the radius on every axis, a square-cornered shape,
				// so near box corners it reports hits, points and normals that Unity's rounded
				// sweep would not.
				Vector3 lo = b.min - grow;
				Vector3 hi = b.max + grow;
				if (Inside(origin, lo, hi))
				{
					hits.Add(new RaycastHit(c, Vector3.zero, -dir, 0f));
					continue;
				}
				float enter;
				Vector3 normal;
				if (dir.sqrMagnitude > 0f && Slab(origin, dir, lo, hi, out enter, out normal) && enter >= 0f && enter <= maxDistance)
				{
					hits.Add(new RaycastHit(c, origin + dir * enter - normal * radius, normal, enter));
				}
			}
			return hits.ToArray();
		}

		static bool Inside(Vector3 p, Vector3 lo, Vector3 hi)
		{
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float enter, out Vector3 normal)
		{
			enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float hiI = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-8f)
				{
					if (oi < li || oi > hiI)
					{
						return false;
					}
					continue;
				}
				float t1 = (li - oi) / di;
				float t2 = (hiI - oi) / di;
				float near = Math.Min(t1, t2);
				float far = Math.Max(t1, t2);
				if (near > enter)
				{
					enter = near;
					Vector3 axis = i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
					normal = di > 0f ? -axis : axis;
				}
				exit = Math.Min(exit, far);
				if (enter > exit)
				{
					return false;
				}
			}
			return exit >= 0f;
		}

		static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}
	}
}
