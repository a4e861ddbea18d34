// Stand-in for Unity's physics (UnityEngine), box-shaped: each collider is an axis-aligned box
// around its object; rays, sphere overlaps, and rigid bodies that fall, fly and touch.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Treats every collider as an axis-aligned box at its transform's position plus center, sized
	/// by its extents, so rotation and scale are ignored and capsules and character controllers are
	/// boxes, unlike Unity, which uses their real rotated and scaled shapes. Raycasts and the
	/// per-frame Step share Cast, a slab test over all active colliders. Step adds gravity, moves
	/// each rigid body and, on a hit, puts it at the hit point with zero velocity, where Unity's
	/// solver would resolve the contact.
	/// </summary>
	public class Collider : Component
	{
		public Vector3 center;
		internal virtual Vector3 extents { get { return Vector3.zero; } }
		internal Vector3 min { get { return transform.position + center - extents; } }
		internal Vector3 max { get { return transform.position + center + extents; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 extents { get { return new Vector3(radius, height / 2, radius); } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 extents { get { return new Vector3(radius, height / 2, radius); } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		internal Vector3 velocity;
		internal Collider touching;

		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.deltaTime / mass); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, ~(1 << 2), null);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Vector3 min = c.min, max = c.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(nearest, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in Engine.Active())
				foreach (Component c in g.components)
					if (c is Collider) list.Add((Collider)c);
			return list;
		}

		// The nearest box along the ray, leaving out layers outside the mask and boxes the ray starts inside.
		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, Collider skip)
		{
			hit = new RaycastHit();
			bool found = false;
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if (c == skip || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min = c.min, max = c.max;
				float near = 0, far = found ? hit.distance : maxDistance;
				bool inside = true;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					inside &= origin[i] > min[i] && origin[i] < max[i];
					if (System.Math.Abs(d[i]) < 1e-6f)
					{
						if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
						continue;
					}
					float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
					near = System.Math.Max(near, System.Math.Min(a, b));
					far = System.Math.Min(far, System.Math.Max(a, b));
				}
				if (inside || near > far) continue;
				found = true;
				hit = new RaycastHit { point = origin + d * near, distance = near, collider = c };
			}
			return found;
		}

		// Each frame gravity pulls every rigid body and it moves; when its collider first
		// touches another, it stops there and both objects get OnCollisionEnter.
		internal static void Step()
		{
			foreach (GameObject g in Engine.Active())
			{
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body == null) continue;
				body.velocity = body.velocity + gravity * Time.deltaTime;
				Vector3 move = body.velocity * Time.deltaTime;
				Collider own = g.GetComponent<Collider>();
				RaycastHit hit;
				if (own == null || !Cast(g.transform.position, move, out hit, move.magnitude, ~0, own))
				{
					g.transform.position = g.transform.position + move;
					body.touching = null;
					continue;
				}
				g.transform.position = hit.point;
				body.velocity = Vector3.zero;
				if (hit.collider == body.touching) continue;
				body.touching = hit.collider;
				Touch(g, hit.collider, hit.point);
				Touch(hit.collider.gameObject, own, hit.point);
			}
		}

		static void Touch(GameObject g, Collider other, Vector3 point)
		{
			Collision collision = new Collision { contacts = new[] { new ContactPoint { point = point, otherCollider = other } } };
			g.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
