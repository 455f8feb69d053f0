// Stand-in for the Unity engine (written for this project from its callers): Physics.Raycast against box colliders, LayerMask, colliders, Rigidbody (values kept, no simulation).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		// The nearest enabled collider on an active object in the mask that the ray enters within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float t;
					if (c.enabled && c.Intersect(ray, out t) && t <= distance && t < hit.distance)
						hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
				}
			}
			return hit.collider != null;
		}

		// The world axis-aligned box around the points.
		internal static Bounds BoundsOf(IEnumerable<Vector3> points)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			foreach (Vector3 p in points)
			{
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"GUI", "Trophy Element", "Ground", "Vehicle Part", "Trophy Part", "Trophy Part Background", "Vehicle Element", "Track" };

		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}

	public class Collider : Component
	{
		public bool enabled = true;

		// Empty while the collider is disabled or its object inactive, as in Unity.
		public Bounds bounds { get { return enabled && gameObject.activeInHierarchy ? WorldBounds() : default(Bounds); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Vector3 e = size * 0.5f;
			return Physics.BoundsOf(new[] { -1f, 1f }.SelectMany(x => new[] { -1f, 1f }.SelectMany(y => new[] { -1f, 1f }
				.Select(z => transform.TransformPoint(center + Vector3.Scale(e, new Vector3(x, y, z)))))));
		}

		// Slab test in the box's local space; a ray starting inside the box does not hit it.
		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 e = size * 0.5f;
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, ei = i == 0 ? e.x : i == 1 ? e.y : e.z;
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (Mathf.Abs(oi) > ei) { distance = 0f; return false; }
					continue;
				}
				float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near >= 0f && near <= far;
		}
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float motorTorque, brakeTorque;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f };
		// Set by the host or a test in place of the physics engine's ground contact.
		public bool isGrounded { get; set; }
	}

	public enum ForceMode { Force, VelocityChange = 2 }
	public enum CollisionDetectionMode { Discrete }
	public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	// Keeps what the code sets; forces change the velocities, but nothing moves the body on its own.
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		static readonly List<Rigidbody> pushed = new List<Rigidbody>();
		Vector3 force, torque;

		// Forces act at the physics step that follows FixedUpdate, as the engine integrates them then.
		Vector3 Change(Vector3 f, ForceMode mode) { pushed.Add(this); return isKinematic ? Vector3.zero : mode == ForceMode.Force ? f * (Time.fixedDeltaTime / mass) : f; }
		public void AddForce(Vector3 f) { force += Change(f, ForceMode.Force); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { torque += Change(transform.TransformDirection(t), mode); }
		internal static void Integrate()
		{
			foreach (Rigidbody r in pushed) { r.velocity += r.force; r.angularVelocity += r.torque; r.force = r.torque = Vector3.zero; }
			pushed.Clear();
		}
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }
		public void WakeUp() { }
	}
}
