// Stand-in for the Unity engine's physics (Rigidbody, Collider, BoxCollider, Physics, LayerMask):
// plain, axis-aligned and only as much as the game's scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Box-only physics for the game's scripts: Physics.Step moves the non-kinematic bodies, pushes
	/// them out of solid colliders and sends enter messages, and the casts test the world boxes of
	/// live colliders. ForceMode has only Impulse and VelocityChange here, while Unity also has
	/// Force and Acceleration.
	/// </summary>
	public enum ForceMode { Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>
		/// Sets the position at once, while Unity applies MovePosition to the body at the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		/// <summary>The mass is 1, so an impulse changes the velocity as much as a velocity change.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;

		/// <summary>
		/// Turning a collider off drops its contacts, so it can enter again once back on.
		/// </summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				if (!value) Physics.Forget(this);
			}
		}

		internal override void OnLiveChanged(bool live)
		{
			if (!live) Physics.Forget(this);
		}
		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The world axis-aligned box round the scaled and turned collider.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				b.extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return b;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	/// <summary>
	/// Carries no data in this stub, unlike Unity's Collision, which has the contacts, collider and
	/// impulse.
	/// </summary>
	public class Collision { }

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		/// <summary>
		/// Stand-in API: the host names its layers, as the project's tag manager would.
		/// </summary>
		public static void DefineLayer(int layer, string layerName) { names[layer] = layerName; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		static (int, int) Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x, y) : (y, x);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignoredPairs.Add(Key(collider1, collider2));
			else ignoredPairs.Remove(Key(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		internal static void ResetState()
		{
			ignoredPairs.Clear();
			contacts.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
		}

		internal static void Forget(Collider c)
		{
			int id = c.GetInstanceID();
			contacts.RemoveWhere(pair => pair.Item1 == id || pair.Item2 == id);
		}

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				foreach (Component c in go.components) if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
			}
			return list;
		}

		/// <summary>
		/// One physics step: gravity and velocity move the bodies, a body pressed into a solid
		/// collider is pushed back out, and pairs that begin to overlap get their enter messages.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}

			List<Collider> colliders = LiveColliders();
			Dictionary<Collider, Rigidbody> bodies = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in colliders) bodies[c] = c.attachedRigidbody;
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[a], rb = bodies[b];
					if ((ra == null && rb == null) || ra == rb) continue;
					(int, int) key = Key(a, b);
					if (ignoredPairs.Contains(key) || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add(key);
					if (!contacts.Contains(key)) entered.Add((a, b));
					if (!a.isTrigger && !b.isTrigger) PushOut(a, ra, b, rb);
				}
			}
			contacts = now;

			// Only enter messages are sent here, while Unity also sends stay and exit messages.
			foreach ((Collider a, Collider b) in entered)
			{
				if (!Live(a) || !Live(b)) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					if (Live(b)) Send(b, "OnTriggerEnter", a);
				}
				else
				{
					Send(a, "OnCollisionEnter", new Collision());
					if (Live(b)) Send(b, "OnCollisionEnter", new Collision());
				}
			}
		}

		static void Send(Collider receiver, string message, object other)
		{
			receiver.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Moves a moving body out of a still collider along the shortest way and stops it on that
		/// axis.
		/// </summary>
		static void PushOut(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
		{
			bool aMoves = ra != null && !ra.isKinematic, bMoves = rb != null && !rb.isKinematic;
			// Two moving bodies are left overlapping here, unlike Unity, which also separates
			// dynamic bodies from each other.
			if (aMoves == bMoves) return;
			Collider mover = aMoves ? a : b, still = aMoves ? b : a;
			Rigidbody body = aMoves ? ra : rb;
			Bounds m = mover.bounds, s = still.bounds;
			float best = float.MaxValue;
			Vector3 push = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float up = s.max[axis] - m.min[axis], down = m.max[axis] - s.min[axis];
				if (up < best) { best = up; push = Vector3.zero; push[axis] = up; }
				if (down < best) { best = down; push = Vector3.zero; push[axis] = -down; }
			}
			body.transform.position += push;
			Vector3 v = body.velocity;
			for (int axis = 0; axis < 3; axis++)
			{
				if (push[axis] != 0f && v[axis] * push[axis] < 0f) v[axis] = 0f;
			}
			body.velocity = v;
		}

		// ---- queries: against the bounds of enabled colliders on the mask's layers, nearest first ----

		static bool Cast(Vector3 origin, Vector3 direction, Vector3 grow, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = float.MaxValue;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				b.extents += grow;
				float tMin = float.MinValue, tMax = float.MaxValue;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					if (Math.Abs(d[axis]) < 1e-8f)
					{
						miss = origin[axis] < b.min[axis] || origin[axis] > b.max[axis];
						continue;
					}
					float t1 = (b.min[axis] - origin[axis]) / d[axis], t2 = (b.max[axis] - origin[axis]) / d[axis];
					tMin = Math.Max(tMin, Math.Min(t1, t2));
					tMax = Math.Min(tMax, Math.Max(t1, t2));
				}
				// A collider the cast starts inside is not reported, as in the engine.
				if (miss || tMax < tMin || tMin < 0f || tMin > maxDistance || tMin >= nearest) continue;
				nearest = tMin;
				Vector3 at = origin + d * tMin;
				hitInfo.collider = c;
				hitInfo.distance = tMin;
				hitInfo.point = grow == Vector3.zero ? at : c.bounds.ClosestPoint(at);
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, Vector3.zero, out hitInfo, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, Vector3.zero, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			// The sphere is a box grown by the radius on each axis here, unlike Unity's round
			// sphere.
			return Cast(ray.origin, ray.direction, Vector3.one * radius, out hitInfo, maxDistance, layerMask);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
		{
			// The orientation is ignored here, while Unity turns the box by it.
			return Cast(center, direction, halfExtents, out hitInfo, maxDistance, layerMask);
		}
	}
}
