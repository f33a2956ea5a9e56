// Stand-in for Unity's physics: bodies record what they are given, colliders report contacts and answer raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
	}

	// Not simulated: it keeps what it is given and records the forces and torques applied.
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, maxAngularVelocity = 7;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public List<Vector3> forces = new List<Vector3>(), torques = new List<Vector3>();
		public ForceMode lastMode;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { forces.Add(force); lastMode = mode; }
		// Off the body's position the force also turns it: the torque is the lever arm crossed with the force.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { torques.Add(torque); lastMode = mode; }
	}

	public class ConfigurableJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public abstract Bounds bounds { get; }
		// The point of this collider nearest to p (p itself when inside).
		internal virtual Vector3 Closest(Vector3 p)
		{
			Bounds b = bounds;
			return Vector3.Min(Vector3.Max(p, b.min), b.max);
		}
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null)
						return t.rigidbody;
				return null;
			}
		}
	}

	// An axis-aligned box in world space.
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				// Only scale enters these extents, not rotation; in Unity a box collider turns
				// with its transform, and its bounds enclose the rotated box.
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 worldCenter => transform.TransformPoint(center);
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(worldCenter, Vector3.one * (2 * worldRadius));
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - worldCenter;
			return d.magnitude <= worldRadius ? p : worldCenter + d.normalized * worldRadius;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		Vector3[] world;
		Bounds worldBounds;
		int worldStep = -1;

		// World vertices, worked out once a physics step.
		Vector3[] World()
		{
			if (worldStep != Physics.steps || world == null)
			{
				world = (sharedMesh?.vertices ?? new Vector3[0]).Select(transform.TransformPoint).ToArray();
				worldBounds = Mesh.Enclose(world, transform.position);
				worldStep = Physics.steps;
			}
			return world;
		}

		public override Bounds bounds { get { World(); return worldBounds; } }

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3[] v = World();
			int[] tri = sharedMesh?.triangles ?? new int[0];
			Vector3 best = bounds.center;
			float bestDistance = float.MaxValue;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 q = OnTriangle(p, v[tri[i]], v[tri[i + 1]], v[tri[i + 2]]);
				float d = (q - p).sqrMagnitude;
				if (d < bestDistance)
				{
					bestDistance = d;
					best = q;
				}
			}
			return best;
		}

		// Closest point on triangle abc to p (Ericson, Real-Time Collision Detection 5.1.5).
		static Vector3 OnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 ab = b - a, ac = c - a, ap = p - a;
			float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
			if (d1 <= 0 && d2 <= 0) return a;
			Vector3 bp = p - b;
			float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
			if (d3 >= 0 && d4 <= d3) return b;
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
			Vector3 cp = p - c;
			float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
			if (d6 >= 0 && d5 <= d6) return c;
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
			float va = d3 * d6 - d5 * d4;
			if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0) return b + (c - b) * ((d4 - d3) / (d4 - d3 + d5 - d6));
			float sum = va + vb + vc;
			return sum == 0 ? a : a + ab * (vb / sum) + ac * (vc / sum);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public static class Physics
	{
		const float ContactOffset = 0.01f;
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static int steps;

		static List<Collider> Live() => Host.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

		// Each fixed step: contacts that began get Enter, those that ended (or whose collider went away) get Exit.
		internal static void Step()
		{
			steps++;
			List<Collider> all = Live();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			// isKinematic is not read, so kinematic bodies make contacts too; in Unity OnCollision
			// messages need a non-kinematic body on one side.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Touch(all[i], all[j], bounds[i], bounds[j]))
						now.Add(all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]));
			// No Stay messages are sent here; Unity also sends OnCollisionStay or OnTriggerStay on
			// every step that a contact lasts.
			foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList())
				Notify(pair, "Enter");
			foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
				Notify(pair, "Exit");
			contacts = now;
		}

		static bool Touch(Collider a, Collider b, Bounds ab, Bounds bb)
		{
			Bounds near = ab;
			near.Expand(2 * ContactOffset);
			if (!near.Intersects(bb))
				return false;
			if (b is MeshCollider || a is SphereCollider)
				(a, b, bb) = (b, a, ab);
			if (a is MeshCollider && b is MeshCollider)
				return true;
			if (b is SphereCollider s)
				return (a.Closest(s.worldCenter) - s.worldCenter).magnitude <= s.worldRadius + ContactOffset;
			bb.Expand(2 * ContactOffset);
			return bb.Contains(a.Closest(bb.center));
		}

		static void Notify((Collider, Collider) pair, string phase)
		{
			(Collider a, Collider b) = pair;
			if (a.isTrigger || b.isTrigger)
			{
				Host.Send(a.gameObject, "OnTrigger" + phase, b);
				Host.Send(b.gameObject, "OnTrigger" + phase, a);
			}
			else
			{
				Host.Send(a.gameObject, "OnCollision" + phase, new Collision { collider = b });
				Host.Send(b.gameObject, "OnCollision" + phase, new Collision { collider = a });
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		// Against the world bounds of enabled colliders, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds;
				// near starts at 0, so a ray that starts inside a box hits it at distance 0;
				// Unity's raycasts do not detect colliders the ray starts inside.
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (d == 0)
					{
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
					hits.Add(new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) });
			}
			// Unity gives RaycastAll results in no set order; here they are sorted by distance.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
