// Stand-in for Unity's physics types, written for this project's scripts: values only, no simulation.
// Raycast tests enabled colliders on active objects as axis-aligned boxes (centre = position, size = lossy scale).
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
			=> Raycast(origin, direction, out _, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default;
			var d = direction.normalized;
			if (d.sqrMagnitude == 0f) return false;
			float best = maxDistance;
			bool hit = false;
			foreach (var g in Host.objects)
			{
				if ((layerMask & (1 << g.layer)) == 0 || !g.Live) continue;
				foreach (var c in g.comps)
				{
					if (c is not Collider col || !col.enabled) continue;
					Vector3 ctr = g.tr.position, s = g.tr.lossyScale;
					float near = 0f, far = best;
					if (Slab(origin.x, d.x, ctr.x, Math.Abs(s.x) / 2, ref near, ref far)
						&& Slab(origin.y, d.y, ctr.y, Math.Abs(s.y) / 2, ref near, ref far)
						&& Slab(origin.z, d.z, ctr.z, Math.Abs(s.z) / 2, ref near, ref far)
						&& !Inside(origin, ctr, s))
					{
						best = near;
						hit = true;
					}
				}
			}
			if (hit) hitInfo.point = origin + d * best;
			return hit;
		}

		static bool Slab(float o, float d, float c, float h, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return Math.Abs(o - c) <= h;
			float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		// A ray starting inside a collider does not hit it (as in Unity).
		static bool Inside(Vector3 o, Vector3 c, Vector3 s) =>
			Math.Abs(o.x - c.x) < Math.Abs(s.x) / 2 && Math.Abs(o.y - c.y) < Math.Abs(s.y) / 2 && Math.Abs(o.z - c.z) < Math.Abs(s.z) / 2;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public float mass { get; set; } = 1f;

		// VelocityChange adds directly; other modes are taken as a force over this frame.
		public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode);
		public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);
		Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.VelocityChange ? f : f * (Time.deltaTime / mass);
	}

	// Concrete (not abstract) so tests can AddComponent<Collider>(); its enabled flag is its own.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collision(Collider other)
		{
			collider = other;
			var rb = other.GetComponentInParent<Rigidbody>();
			gameObject = rb is not null ? rb.gameObject : other.gameObject;
		}
		public Collider collider { get; }
		public GameObject gameObject { get; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class CharacterJoint : Joint { }
}
