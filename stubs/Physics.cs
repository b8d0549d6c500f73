// Plain stand-in for Unity's physics, written from the scripts' calls (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 centerOfMass { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1f;

		/// <summary>
		/// Velocity changes immediately here; Unity queues the force and applies it in the next
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// No rotation is simulated.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
		/// <summary>
		/// Moves the transform immediately; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// A zero-size box at the object's position; Unity's bounds enclose the collider's actual
		/// shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	// The plain world keeps the truck on the road, so a wheel is always grounded; wheels never trigger.
	public class WheelCollider : Collider
	{
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public bool isGrounded { get { return true; } }
	}

	public static partial class Physics
	{
		// Velocity change per unit of summed motor torque per second, and fraction of velocity lost
		// per unit of summed brake torque per second: 4 wheels at motor 35 / brake 30 settle near 34.
		const float K_DRIVE = 0.3f, K_BRAKE = 0.01f;

		struct Pair : System.IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		static HashSet<Pair> s_Pairs = new HashSet<Pair>();

		internal static void ResetState() { s_Pairs.Clear(); }

		/// <summary>
		/// Never hits anything; Unity casts against the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		/// <summary>
		/// Unlike Unity, applies no gravity and no collision response: a body moves only by its
		/// velocity, which the wheel torques change.
		/// </summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb.isKinematic || (rb.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) continue;
				float motor = 0, brake = 0;
				foreach (WheelCollider w in rb.GetComponentsInChildren<WheelCollider>())
				{
					if (!w.enabled) continue;
					motor += w.motorTorque;
					brake += w.brakeTorque;
				}
				Vector3 v = rb.velocity + rb.transform.forward * (motor * K_DRIVE * dt);
				v -= v * Mathf.Clamp01(brake * K_BRAKE * dt);
				rb.velocity = v;
				rb.transform.position += v * dt;
			}
			Triggers();
		}

		static bool HasBody(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && !(c is WheelCollider)) all.Add(c);
			int n = all.Count;
			Bounds[] bounds = new Bounds[n];
			bool[] moving = new bool[n];
			for (int i = 0; i < n; i++) { bounds[i] = all[i].bounds; moving[i] = HasBody(all[i]); }

			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < n; i++)
			{
				if (!moving[i]) continue;
				Collider a = all[i];
				for (int j = 0; j < n; j++)
				{
					if (j == i || (moving[j] && j < i)) continue;
					Collider b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					if (bounds[i].Intersects(bounds[j])) now.Add(new Pair(a, b));
				}
			}

			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach (Pair p in s_Pairs)
			{
				if (now.Contains(p)) continue;
				if (live.Contains(p.a) && p.a && p.b) p.a.gameObject.SendMessage("OnTriggerExit", p.b);
				if (live.Contains(p.b) && p.a && p.b) p.b.gameObject.SendMessage("OnTriggerExit", p.a);
			}
			HashSet<Pair> prev = s_Pairs;
			s_Pairs = now;
			foreach (Pair p in now)
			{
				string msg = prev.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				if (p.a && p.b) p.a.gameObject.SendMessage(msg, p.b);
				if (p.a && p.b) p.b.gameObject.SendMessage(msg, p.a);
			}
		}
	}
}
