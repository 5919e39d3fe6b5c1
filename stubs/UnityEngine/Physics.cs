// Stand-in for the Unity engine: plain physics (colliders as boxes or spheres from their transform, raycasts,
// rigidbodies with gravity, character controllers, trigger and collision messages in FixedUpdate) and a
// navigation agent that walks straight to its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		public Bounds bounds { get { return BoundsIn(null); } }

		/// <summary>The box around this collider's corners, in the world or, given a frame, in that frame's local space.</summary>
		internal Bounds BoundsIn(Transform frame)
		{
			Vector3 h = LocalSize * 0.5f;
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				if (frame) p = frame.InverseTransformPoint(p);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			// A ray that starts inside the box is reported as a hit at distance 0 with a zero
			// normal, since tmin starts at 0 and no axis raises it; Unity does not report a
			// collider the ray starts inside.
			if (!Live) return false;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 h = LocalSize * 0.5f;
			float tmin = 0, tmax = maxDistance;
			int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			Vector3 n = Vector3.zero;
			if (axis >= 0) n[axis] = sign;
			hitInfo = new RaycastHit { collider = this, distance = tmin, point = ray.GetPoint(tmin), normal = transform.TransformDirection(n).normalized };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// The sphere is taken as a cube of side 2 * radius, so raycasts, overlaps and contacts
		/// also hit its corners, where Unity's sphere would not.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		/// <summary>
		/// The capsule is likewise a box, radius * 2 wide and at least as tall.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}
	/// <summary>
	/// Treated as a unit box around its transform, not the shape of any mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		/// <summary>
		/// slopeLimit and stepOffset are never read here; Unity's controller uses them to climb
		/// steps and to refuse steep slopes.
		/// </summary>
		public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		[NonSerialized] bool grounded;
		[NonSerialized] Vector3 lastVelocity;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
		public bool isGrounded { get { return grounded; } }
		public Vector3 velocity { get { return lastVelocity; } }
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider other in Physics.Solids(this))
			{
				Vector3 push;
				if (!Physics.Separation(bounds, other.bounds, out push)) continue;
				transform.position += push;
				flags |= push.y > 0 ? CollisionFlags.Below : push.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
				var hit = new ControllerColliderHit { controller = this, collider = other, point = other.bounds.center, normal = push.normalized, moveDirection = motion.normalized };
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			grounded = (flags & CollisionFlags.Below) != 0;
			float dt = Time.deltaTime;
			lastVelocity = dt > 0 ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}
		/// <summary>
		/// The y part of speed is kept here, while Unity's SimpleMove ignores it.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return grounded; }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset() { ignoredLayers.Clear(); touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }

		static IEnumerable<Collider> All()
		{
			return Engine.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in All())
			{
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask);
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(ray, out h, distance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
				.Where(c => { Bounds b = c.bounds; Vector3 p = Closest(b, position); return (p - position).sqrMagnitude <= radius * radius; }).ToArray();
		}
		static Vector3 Closest(Bounds b, Vector3 p)
		{
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		static bool Ignored(Collider a, Collider b) { return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }
		static bool Dynamic(Collider c) { return c is CharacterController || c.attachedRigidbody; }

		/// <summary>The solid colliders a moving collider may run into.</summary>
		internal static IEnumerable<Collider> Solids(Collider mover)
		{
			Rigidbody body = mover.attachedRigidbody;
			return All().Where(c => c != mover && !c.isTrigger && !mover.isTrigger && !Ignored(mover, c) && (!body || c.attachedRigidbody != body)
				&& !c.transform.IsChildOf(mover.transform) && !mover.transform.IsChildOf(c.transform));
		}

		/// <summary>The smallest move that takes box a out of box b.</summary>
		internal static bool Separation(Bounds a, Bounds b, out Vector3 push)
		{
			push = Vector3.zero;
			if (!a.Intersects(b)) return false;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				if (up < best) { best = up; push = Vector3.zero; push[i] = up; }
				if (down < best) { best = down; push = Vector3.zero; push[i] = -down; }
			}
			return best > 1e-5f;
		}

		/// <summary>The smallest move that takes collider a out of box b along b's own axes (b may be turned, as a
		/// tilted floor is): a's box is taken in b's frame.</summary>
		static bool Separation(Collider a, Collider b, out Vector3 push)
		{
			Vector3 local;
			bool apart = !Separation(a.BoundsIn(b.transform), new Bounds(b.center, b.LocalSize), out local);
			push = b.transform.TransformPoint(b.center + local) - b.transform.TransformPoint(b.center);
			return !apart;
		}

		/// <summary>
		/// Linear motion only: angularVelocity, angularDrag and freezeRotation play no part, and a
		/// body pushed out of a solid just loses its velocity into it, with no bounce, friction or
		/// mass in the contact, unlike Unity's solver.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * dt;
				if (r.drag > 0) r.velocity *= Math.Max(0, 1 - r.drag * dt);
				r.transform.position += r.velocity * dt;
				foreach (Collider own in r.GetComponentsInChildren(typeof(Collider)).Cast<Collider>().Where(c => c.Live && !c.isTrigger))
					foreach (Collider other in Solids(own).ToList())
					{
						Vector3 push;
						if (!Separation(own, other, out push)) continue;
						r.transform.position += push;
						float into = Vector3.Dot(r.velocity, push.normalized);
						if (into < 0) r.velocity -= push.normalized * into;
					}
			}
			Contacts();
		}

		static void Contacts()
		{
			List<Collider> all = All().ToList();
			Dictionary<Collider, Bounds> box = all.ToDictionary(c => c, c => c.bounds);
			Dictionary<Collider, Rigidbody> body = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new Dictionary<(Collider, Collider), bool>();
			// Pairs are tested for each CharacterController and each collider with a Rigidbody,
			// kinematic or not, so a controller touching a solid gets OnCollision messages here,
			// and so does a kinematic body touching a static collider; Unity sends neither (a
			// controller reports through OnControllerColliderHit).
			foreach (Collider a in all.Where(c => c is CharacterController || body[c]))
				foreach (Collider b in all)
				{
					if (a == b || Ignored(a, b) || now.ContainsKey((b, a)) || (body[a] && body[a] == body[b])) continue;
					Bounds ba = box[a], bb = box[b];
					ba.extents += Vector3.one * 1e-3f;
					if (ba.Intersects(bb)) now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			var before = touching;
			touching = now;
			foreach (var pair in now)
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) || before.ContainsKey((pair.Key.Item2, pair.Key.Item1)) ? "Stay" : "Enter");
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && !now.ContainsKey((pair.Key.Item2, pair.Key.Item1)) && pair.Key.Item1 && pair.Key.Item2)
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
		}

		static void Send(Collider a, Collider b, bool trigger, string when)
		{
			if (!a || !b) return;
			if (trigger)
			{
				Receivers(a).ToList().ForEach(g => g.SendMessage("OnTrigger" + when, b, SendMessageOptions.DontRequireReceiver));
				if (a && b) Receivers(b).ToList().ForEach(g => g.SendMessage("OnTrigger" + when, a, SendMessageOptions.DontRequireReceiver));
				return;
			}
			// The contact: the point of the other's box nearest this one's centre; the normal points from it to the centre.
			Func<Collider, Collider, Collision> hit = (self, other) => new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { point = Closest(other.bounds, self.bounds.center), normal = ContactNormal(self.bounds.center, other.bounds), thisCollider = self, otherCollider = other } },
				relativeVelocity = (self.attachedRigidbody ? self.attachedRigidbody.velocity : Vector3.zero) - (other.attachedRigidbody ? other.attachedRigidbody.velocity : Vector3.zero)
			};
			Receivers(a).ToList().ForEach(g => g.SendMessage("OnCollision" + when, hit(a, b), SendMessageOptions.DontRequireReceiver));
			if (a && b) Receivers(b).ToList().ForEach(g => g.SendMessage("OnCollision" + when, hit(b, a), SendMessageOptions.DontRequireReceiver));
		}

		static Vector3 ContactNormal(Vector3 centre, Bounds other)
		{
			Vector3 n = centre - Closest(other, centre);
			return (n.sqrMagnitude > 1e-8f ? n : centre - other.center).normalized;
		}

		static IEnumerable<GameObject> Receivers(Collider c)
		{
			yield return c.gameObject;
			Rigidbody r = c.attachedRigidbody;
			if (r && r.gameObject != c.gameObject) yield return r.gameObject;
		}
	}

	/// <summary>
	/// Moves in a straight line at full speed toward destination, ignoring acceleration,
	/// angularSpeed, autoBraking, obstacles and the ground; SetDestination always returns true and
	/// pathPending is always false, whereas Unity's agent follows a path over its baked mesh.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8, angularSpeed = 120, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
		public bool updateRotation = true, updatePosition = true, autoBraking = true;
		[NonSerialized] Vector3 target, vel;
		[NonSerialized] bool hasTarget, stopped;
		public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 t) { target = t; hasTarget = true; return true; }
		public Vector3 velocity { get { return vel; } set { vel = value; } }
		public bool hasPath { get { return hasTarget; } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0; } }
		public void Stop(bool stopUpdates = false) { stopped = true; vel = Vector3.zero; }
		public void Resume() { stopped = false; }
		public void ResetPath() { hasTarget = false; vel = Vector3.zero; }
		public void Warp(Vector3 p) { transform.position = p; }
		internal override void EngineTick(float dt)
		{
			if (!hasTarget || stopped || !updatePosition) { vel = Vector3.zero; return; }
			Vector3 to = target - transform.position;
			float left = to.magnitude - stoppingDistance;
			if (left <= 1e-4f || dt <= 0) { vel = Vector3.zero; return; }
			float step = Math.Min(speed * dt, left);
			vel = to.normalized * speed;
			transform.position += to.normalized * step;
			Vector3 flat = new Vector3(to.x, 0, to.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}

	public class NavMeshObstacle : Behaviour { public float radius = 0.5f, height = 2; public bool carving; }

	public struct NavMeshHit
	{
		public Vector3 position, normal;
		public float distance;
		public int mask;
		public bool hit;
	}

	/// <summary>The navigation mesh is the level's walkable ground: the tops of solid colliders (the stand-in bakes none).</summary>
	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>The top of a solid collider within maxDistance above or below the point; none when the point lies inside a
		/// solid (a wall or block) or over no ground.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			RaycastHit ground = Physics.RaycastAll(sourcePosition + Vector3.up * maxDistance, Vector3.down, maxDistance * 2, Physics.AllLayers)
				.FirstOrDefault(h => !h.collider.isTrigger);
			if (!ground.collider || ground.normal.y < 0.5f) return false;
			hit = new NavMeshHit { position = ground.point, normal = ground.normal, distance = Vector3.Distance(ground.point, sourcePosition), hit = true, mask = areaMask };
			return true;
		}
		/// <summary>
		/// Any name other than the three listed gives 3 here; Unity returns -1 for a name it does
		/// not know.
		/// </summary>
		public static int GetNavMeshLayerFromName(string layerName) { return layerName == "Default" ? 0 : layerName == "Not Walkable" ? 1 : layerName == "Jump" ? 2 : 3; }
	}
}
