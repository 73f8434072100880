// Stand-in for the engine: plain box physics. No gravity and no push-back; the step itself is
// Engine.PhysicsStep. Not the engine's code; written from what src/ and example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A box of size, centred on its transform's position, unrotated.
	public sealed class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		// The Rigidbody on this object or its nearest parent.
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		internal Vector3 min { get { return transform.position - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + size * 0.5f; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		// Whether the segment from origin along direction for distance crosses the box.
		internal bool Crossed(Vector3 origin, Vector3 direction, float distance)
		{
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float enter = 0, exit = distance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t0 = (lo[i] - o[i]) / d[i], t1 = (hi[i] - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t0, t1));
				exit = Math.Min(exit, Math.Max(t0, t1));
				if (enter > exit) return false;
			}
			return true;
		}
	}

	public enum ForceMode { VelocityChange }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		// Only VelocityChange is used: it adds to the velocity, whatever the mass.
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }

		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
	}

	public sealed class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// Every enabled box that the segment crosses.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 unit = direction * (1 / direction.magnitude);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Colliders())
				if (c.Crossed(origin, unit, distance)) hits.Add(new RaycastHit { collider = c });
			return hits.ToArray();
		}
	}
}
