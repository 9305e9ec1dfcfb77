// Stand-in for the Unity engine's physics, kept plain: box colliders aligned to the world axes,
// raycasts against them, and rigidbodies integrated under gravity each fixed step. A rigidbody
// whose position enters a trigger box gets OnTriggerEnter; one entering a solid box gets
// OnCollisionEnter and is stopped there.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force, Acceleration, Impulse
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box stays aligned to the world axes whatever the object's rotation, unlike Unity's
		/// BoxCollider, which turns with its transform.
		/// </summary>
		internal Bounds box { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;		// world axis, radians per second
		public Vector3 centerOfMass;		// local
		public Vector3 inertiaTensor = Vector3.one;	// local principal axes

		Vector3 force, torque;
		internal HashSet<Collider> inside = new HashSet<Collider>();

		Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		Vector3 InverseInertia(Vector3 t)
		{
			Quaternion r = transform.rotation;
			Vector3 l = Quaternion.Inverse(r) * t;
			return r * new Vector3(l.x / inertiaTensor.x, l.y / inertiaTensor.y, l.z / inertiaTensor.z);
		}

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: force += f * mass; break;
				case ForceMode.Impulse: velocity += f / mass; break;
			}
		}

		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(f, mode);
			Vector3 t = Vector3.Cross(position - worldCenterOfMass, f);
			if (mode == ForceMode.Impulse)
				angularVelocity += InverseInertia(t);
			else
				torque += t;
		}

		public Vector3 GetPointVelocity(Vector3 point)
		{
			return velocity + Vector3.Cross(angularVelocity, point - worldCenterOfMass);
		}

		internal void Step(float dt)
		{
			velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			angularVelocity += InverseInertia(torque) * dt;
			force = torque = Vector3.zero;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			// Unity's default limit of 7 radians per second.
			if (angularVelocity.magnitude > 7)
				angularVelocity = angularVelocity.normalized * 7;

			// Moves the centre of mass and turns about it.
			Vector3 com = worldCenterOfMass + velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0)
				transform.rotation = (Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation).normalized;
			transform.position = com - transform.TransformDirection(Vector3.Scale(centerOfMass, transform.lossyScale));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in PlayerLoop.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is BoxCollider && ((Collider)c).enabled)
							list.Add((Collider)c);
			return list;
		}

		// The nearest box on the mask's layers that the ray enters within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = ((BoxCollider)c).box;
				float tmin = 0, tmax = maxDistance;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : (i == 1 ? origin.y : origin.z);
					float v = i == 0 ? d.x : (i == 1 ? d.y : d.z);
					float lo = i == 0 ? b.min.x : (i == 1 ? b.min.y : b.min.z);
					float hi = i == 0 ? b.max.x : (i == 1 ? b.max.y : b.max.z);
					if (Mathf.Abs(v) < 1e-8f)
					{
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Mathf.Min(tmax, t2);
					miss = tmin > tmax;
				}
				// A ray that starts inside a box does not hit it.
				if (miss || axis < 0 || (found && tmin >= hitInfo.distance))
					continue;
				found = true;
				hitInfo.distance = tmin;
				hitInfo.point = origin + d * tmin;
				hitInfo.collider = c;
				float sign = (axis == 0 ? d.x : (axis == 1 ? d.y : d.z)) > 0 ? -1 : 1;
				hitInfo.normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			}
			return found;
		}

		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			foreach (GameObject go in PlayerLoop.objects)
			{
				Rigidbody rb = go.rigidbody;
				if (rb == null || !go.activeInHierarchy)
					continue;
				Vector3 before = rb.transform.position;
				rb.Step(Time.fixedDeltaTime);
				foreach (Collider c in colliders)
				{
					if (c.transform.root == rb.transform.root)
						continue;
					// Contact is tested at the rigidbody's position point alone, not with its
					// colliders' shapes as in Unity.
					if (!((BoxCollider)c).box.Contains(rb.transform.position))
					{
						rb.inside.Remove(c);
						continue;
					}
					if (c.isTrigger)
					{
						if (rb.inside.Add(c))
							go.SendMessage("OnTriggerEnter", c);
						continue;
					}
					Collision hit = new Collision();
					hit.relativeVelocity = rb.velocity - (c.attachedRigidbody ? c.attachedRigidbody.velocity : Vector3.zero);
					// Unlike Unity's contact solving, the body is put back where it was before
					// this step and stopped dead, and the message comes on every step that ends
					// inside a solid box, not once per contact.
					rb.transform.position = before;
					rb.velocity = Vector3.zero;
					go.SendMessage("OnCollisionEnter", hit);
				}
			}
		}
	}
}
