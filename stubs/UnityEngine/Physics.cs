// Stand-in for the Unity engine's physics (colliders, Rigidbody, Physics.Raycast, collisions):
// box and sphere colliders as world-aligned boxes for contact, rays against boxes and spheres, and
// free bodies that fall, stop where they would overlap another collider and then report the
// collision. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		internal Bounds BoundsAt(Vector3 position)
		{
			Bounds b = bounds;
			b.center = b.center - transform.position + position;
			return b;
		}

		public abstract Bounds bounds { get; }

		// The distance along the ray to the surface, or -1 when the ray misses.
		internal virtual float Hit(Ray ray)
		{
			Vector3 lo = bounds.min, hi = bounds.max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (o[i] < l[i] || o[i] > h[i])
						return -1;
					continue;
				}
				float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && far >= 0 ? Math.Max(near, 0) : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position + center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		float worldRadius
		{
			get { Vector3 s = transform.localScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.one * (2 * worldRadius)); }
		}

		internal override float Hit(Ray ray)
		{
			Vector3 toCenter = transform.position - ray.origin;
			float along = toCenter.x * ray.direction.x + toCenter.y * ray.direction.y + toCenter.z * ray.direction.z;
			float gap = toCenter.magnitude * toCenter.magnitude - along * along;
			float r = worldRadius;
			if (gap > r * r)
				return -1;
			float t = along - (float) Math.Sqrt(r * r - gap);
			return t >= 0 ? t : (along >= 0 ? 0 : -1);
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1.0f;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		[NonSerialized] List<Collider> m_contacts = new List<Collider>();

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force / mass * Time.deltaTime;
		}

		List<Collider> Touching(Bounds b)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider other in Physics.Colliders())
				if (other.gameObject != gameObject && b.Intersects(other.bounds))
					found.Add(other);
			return found;
		}

		// Moves in small steps; where the collider would overlap another the body stops, and a
		// new contact is reported to both objects.
		internal void Step()
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity.y -= 9.81f * Time.deltaTime;
			if (constraints == RigidbodyConstraints.FreezePositionZ)
				velocity.z = 0;
			Vector3 move = velocity * Time.deltaTime;
			Collider own = collider;
			if (move.magnitude == 0)
				return;
			if (!own || !own.enabled)
			{
				transform.position = transform.position + move;
				return;
			}
			int steps = Math.Max(1, (int) Math.Ceiling(move.magnitude / 0.25f));
			List<Collider> blocking = new List<Collider>();
			for (int i = 0; i < steps && blocking.Count == 0; i++)
			{
				blocking = Touching(own.BoundsAt(transform.position + move / steps));
				if (blocking.Count == 0)
					transform.position = transform.position + move / steps;
			}
			if (blocking.Count > 0)
				velocity = Vector3.zero;
			foreach (Collider other in blocking)
				if (!m_contacts.Contains(other))
				{
					Engine.Message(gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
					Engine.Message(other.gameObject, "OnCollisionEnter", new Collision { gameObject = gameObject });
				}
			// A body resting a hair away from another still touches it.
			Bounds near = own.bounds;
			near.size = near.size + Vector3.one * 0.05f;
			m_contacts = Touching(near);
			m_contacts.AddRange(blocking);
		}
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.m_components)
					if (c is Collider && ((Collider) c).enabled)
						yield return (Collider) c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				float t = c.Hit(ray);
				if (t >= 0 && t <= best)
				{
					best = t;
					found = true;
					hitInfo.transform = c.transform;
					hitInfo.point = ray.origin + ray.direction * t;
				}
			}
			return found;
		}
	}
}
