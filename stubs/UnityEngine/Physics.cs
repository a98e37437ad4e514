// Stand-in for the Unity engine (not Unity's code): plain physics. Every collider is a box;
// the character controller slides box against box axis by axis; rigid bodies integrate in fixed
// steps; ray casts use the slab test; triggers, the pointer and renderer visibility send their
// messages. Also cameras and meshes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Engine drives this code each frame: FixedStep steps every live Rigidbody, BeforeUpdate
	/// checks trigger overlaps and then the pointer, and LateStep updates renderer visibility.
	/// CharacterController.Move and Rigidbody.Step both move through Physics.Sweep, and Raycast
	/// tests each live collider's boxes through Collider.RayHit.
	/// </summary>
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		// The box in the object's own space, turned, scaled and placed by its transform; a
		// controller's box is already in world space (Oriented false).
		internal virtual Bounds Box { get { return new Bounds(Vector3.zero, Vector3.zero); } }
		internal virtual bool Oriented { get { return true; } }
		internal bool Live { get { return enabled && this && gameObject.activeInHierarchy; } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		// A mesh is one box per triangle; other colliders are their one box.
		internal virtual IEnumerable<Bounds> Parts { get { yield return Box; } }
		internal IEnumerable<Bounds> WorldParts { get { return Parts.Select(World); } }
		public Bounds bounds { get { return World(Box); } }

		Bounds World(Bounds b)
		{
			if (!Oriented) return b;
			var w = new Bounds(transform.TransformPoint(b.min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? b.max.x : b.min.x, (i & 2) != 0 ? b.max.y : b.min.y, (i & 4) != 0 ? b.max.z : b.min.z)));
			return w;
		}

		internal bool RayHit(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			dist = float.PositiveInfinity; normal = Vector3.zero;
			foreach (Bounds b in Parts)
			{
				float t; Vector3 n;
				if (RayHit(b, o, d, out t, out n) && t < dist) { dist = t; normal = n; }
			}
			return normal != Vector3.zero;
		}

		// Slab test in the box's own space: distance to the entry face and that face's normal;
		// a ray starting inside the box misses it.
		bool RayHit(Bounds b, Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			dist = 0; normal = Vector3.zero;
			Vector3 lo = Oriented ? transform.InverseTransformPoint(o) : o;
			Vector3 ld = Oriented ? transform.InverseTransformPoint(o + d) - lo : d;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float side = 0;
			for (int i = 0; i < 3; i++)
			{
				float p = Physics.At(lo, i), v = Physics.At(ld, i), mn = Physics.At(b.min, i), mx = Physics.At(b.max, i);
				if (Math.Abs(v) < 1e-9f) { if (p < mn || p > mx) return false; continue; }
				float t1 = (mn - p) / v, t2 = (mx - p) / v, s = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; side = s; }
				if (t2 < tmax) tmax = t2;
			}
			if (axis < 0 || tmin > tmax || tmin < -1e-4f) return false;
			dist = Math.Max(0, tmin);
			Vector3 n = Physics.Axis(axis) * side;
			if (Oriented) { Vector3 s = transform.lossyScale; n = transform.rotation * new Vector3(n.x / s.x, n.y / s.y, n.z / s.z); }
			normal = n.normalized;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds Box { get { return new Bounds(center, size); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		/// <summary>
		/// convex is never read in this stub, so collisions always use one box per triangle; Unity
		/// collides against the mesh's convex hull when it is set.
		/// </summary>
		public bool convex;
		internal override Bounds Box { get { return sharedMesh != null ? sharedMesh.bounds : base.Box; } }
		internal override IEnumerable<Bounds> Parts
		{
			get
			{
				int[] t = sharedMesh != null ? sharedMesh.triangles : new int[0];
				if (t.Length < 3) yield return Box;
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					var b = new Bounds(sharedMesh.vertices[t[i]], Vector3.zero);
					b.Encapsulate(sharedMesh.vertices[t[i + 1]]);
					b.Encapsulate(sharedMesh.vertices[t[i + 2]]);
					yield return b;
				}
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		float fall;
		public Vector3 velocity { get; internal set; }
		public bool isGrounded { get; internal set; }
		public CollisionFlags collisionFlags { get; internal set; }
		internal override bool Oriented { get { return false; } }
		internal override Bounds Box
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z)), h = Math.Max(height * Math.Abs(s.y), 2 * r);
				return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, h, 2 * r));
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (!Live) return CollisionFlags.None;
			var touched = new List<ControllerColliderHit>();
			CollisionFlags flags;
			Vector3 moved = Physics.Sweep(this, bounds, motion, false, touched, out flags);
			transform.position += moved;
			velocity = Time.deltaTime > 0 ? moved / Time.deltaTime : Vector3.zero;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in touched.GroupBy(h => h.collider).Select(g => g.First()))
			{
				hit.controller = this; hit.moveDirection = motion.normalized; hit.moveLength = motion.magnitude;
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		// Moves at speed (its y ignored) for this frame, falling under gravity until grounded.
		public bool SimpleMove(Vector3 speed)
		{
			if (!Live) return false;
			fall += -Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, -fall, speed.z) * Time.deltaTime);
			if (isGrounded) fall = 0;
			return isGrounded;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 accel, angularAccel;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		/// <summary>
		/// This stub divides torque by mass; Unity divides it by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularAccel += torque / mass; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }

		// One fixed step: forces and gravity change the velocity, frozen axes keep still, and the
		// body stops against the boxes of colliders without a body.
		internal void Step(float dt)
		{
			if (isKinematic) { accel = angularAccel = Vector3.zero; return; }
			velocity += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			velocity *= Math.Max(0, 1 - drag * dt);
			angularVelocity = (angularVelocity + angularAccel * dt) * Math.Max(0, 1 - angularDrag * dt);
			accel = angularAccel = Vector3.zero;
			int c = (int)constraints;
			velocity = Physics.Mask(velocity, c >> 1);
			angularVelocity = Physics.Mask(angularVelocity, c >> 4);
			Collider col = GetComponent<Collider>();
			Vector3 move = velocity * dt;
			if (col && col.Live && !col.isTrigger)
			{
				CollisionFlags flags;
				// Stopping against a collider sends no OnCollisionEnter, OnCollisionStay or
				// OnCollisionExit in this stub, unlike Unity, which sends them to both objects.
				Vector3 done = Physics.Sweep(col, col.bounds, move, true, null, out flags);
				for (int i = 0; i < 3; i++) if (Math.Abs(Physics.At(done - move, i)) > 1e-6f) velocity -= Physics.Axis(i) * Physics.At(velocity, i);
				move = done;
			}
			transform.position += move;
			if (angularVelocity.sqrMagnitude > 1e-12f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Skin = 1e-4f;

		internal static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		internal static Vector3 Axis(int i) { return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward; }
		internal static Vector3 Mask(Vector3 v, int frozen) { return new Vector3((frozen & 1) != 0 ? 0 : v.x, (frozen & 2) != 0 ? 0 : v.y, (frozen & 4) != 0 ? 0 : v.z); }

		internal static IEnumerable<Collider> Colliders()
		{
			return Engine.Live<Collider>().Where(c => c.Live);
		}

		static bool Within(Transform t, Transform top)
		{
			for (; t != null; t = t.parent) if (t == top) return true;
			return false;
		}

		internal static bool Overlap(Bounds a, Bounds b, int skip = -1)
		{
			for (int i = 0; i < 3; i++)
				if (i != skip && (At(a.min, i) >= At(b.max, i) - Skin || At(a.max, i) <= At(b.min, i) + Skin)) return false;
			return true;
		}

		// Moves box by motion against the solid colliders, y first, then x, then z; returns the
		// motion done. A box it already overlaps does not block but counts as touched. Bodies
		// stop against every collider but other bodies'.
		internal static Vector3 Sweep(Collider self, Bounds box, Vector3 motion, bool body, List<ControllerColliderHit> touched, out CollisionFlags flags)
		{
			flags = CollisionFlags.None;
			var solids = new List<KeyValuePair<Collider, Bounds>>();
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || Within(c.transform, self.transform)) continue;
				if (body && c.attachedRigidbody) continue;
				foreach (Bounds b in c.WorldParts)
					if (!Overlap(box, b)) solids.Add(new KeyValuePair<Collider, Bounds>(c, b));
					else if (touched != null) touched.Add(new ControllerColliderHit { collider = c, point = b.center, normal = (box.center - b.center).normalized });
			}
			Vector3 start = box.center;
			foreach (int a in new[] { 1, 0, 2 })
			{
				float d = At(motion, a);
				if (d == 0) continue;
				var stops = new List<KeyValuePair<Collider, float>>();
				foreach (var s in solids)
				{
					if (!Overlap(box, s.Value, a)) continue;
					float gap = d > 0 ? At(s.Value.min, a) - At(box.max, a) : At(s.Value.max, a) - At(box.min, a);
					if (d > 0 ? gap >= -Skin && gap < d : gap <= Skin && gap > d) stops.Add(new KeyValuePair<Collider, float>(s.Key, gap));
				}
				if (stops.Count > 0)
				{
					float near = d > 0 ? Math.Max(0, stops.Min(s => s.Value)) : Math.Min(0, stops.Max(s => s.Value));
					d = near;
					flags |= a != 1 ? CollisionFlags.Sides : At(motion, 1) > 0 ? CollisionFlags.Above : CollisionFlags.Below;
					Vector3 n = -Axis(a) * Math.Sign(At(motion, a));
					if (touched != null)
						foreach (var s in stops.Where(s => Math.Abs(s.Value - near) < 1e-3f))
							touched.Add(new ControllerColliderHit { collider = s.Key, normal = n, point = box.center + Axis(a) * d - n * At(box.extents, a) });
				}
				box.center += Axis(a) * d;
			}
			// Resting on a box counts as standing on it even without a downward move.
			if (motion.y <= 0 && (flags & CollisionFlags.Below) == 0)
				foreach (var s in solids)
					if (Overlap(box, s.Value, 1) && Math.Abs(At(box.min, 1) - At(s.Value.max, 1)) < 0.01f) flags |= CollisionFlags.Below;
			return box.center - start;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				float t; Vector3 n;
				// Trigger colliders are skipped here, unlike Unity, where ray casts hit triggers
				// by default.
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.RayHit(origin, dir, out t, out n) || t > distance || (found && t >= hit.distance)) continue;
				hit = new RaycastHit { collider = c, distance = t, normal = n, point = origin + dir * t };
				found = true;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, -5); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, -5); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}
		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Pixels from the bottom left, z the depth along the view.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(Screen.width * 0.5f + l.x * Focal / z, Screen.height * 0.5f + l.y * Focal / z, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray starts at the camera's position in this stub; Unity's ray starts on the near
			// clip plane.
			return new Ray(transform.position, transform.rotation * new Vector3((p.x - Screen.width * 0.5f) / Focal, (p.y - Screen.height * 0.5f) / Focal, 1));
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		/// <summary>
		/// Assigning vertices or triangles leaves bounds unchanged until RecalculateBounds is
		/// called; Unity recalculates bounds when triangles are assigned.
		/// </summary>
		public Bounds bounds;
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		/// <summary>
		/// This stub has an empty body; Unity recomputes the normals from the triangles and
		/// vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			bounds = vertices.Length > 0 ? new Bounds(vertices[0], Vector3.zero) : new Bounds();
			foreach (Vector3 v in vertices) bounds.Encapsulate(v);
		}
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Both names give the same Mesh in this stub; Unity's mesh getter makes and returns a copy
		/// of a shared mesh the first time it is read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public static partial class Engine
	{
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
		static Collider hovered, pressed;

		static partial void ResetPhysics()
		{
			touching.Clear(); hovered = pressed = null;
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		static partial void FixedStep(float dt)
		{
			foreach (Rigidbody r in Live<Rigidbody>()) r.Step(dt);
		}

		static partial void BeforeUpdate()
		{
			Triggers();
			Pointer();
		}

		// A controller or a body whose box starts or stops overlapping a trigger box: both objects hear of it.
		static void Triggers()
		{
			List<Collider> live = Physics.Colliders().ToList();
			var now = new List<KeyValuePair<Collider, Collider>>();
			foreach (Collider m in live.Where(c => c is CharacterController || c.attachedRigidbody))
				foreach (Collider t in live.Where(c => c.isTrigger && c != m && c.gameObject != m.gameObject))
					if (Physics.Overlap(m.bounds, t.bounds)) now.Add(new KeyValuePair<Collider, Collider>(m, t));
			Func<KeyValuePair<Collider, Collider>, List<KeyValuePair<Collider, Collider>>, bool> In = (p, list) => list.Any(q => ReferenceEquals(q.Key, p.Key) && ReferenceEquals(q.Value, p.Value));
			List<KeyValuePair<Collider, Collider>> before = touching;
			touching = now;
			// No OnTriggerStay is sent in this stub; Unity sends it while a pair keeps
			// overlapping.
			foreach (var p in before.Where(p => !In(p, now) && p.Key.Live && p.Value.Live).ToList()) TriggerMessage("OnTriggerExit", p);
			foreach (var p in now.Where(p => !In(p, before)).ToList()) TriggerMessage("OnTriggerEnter", p);
		}

		static void TriggerMessage(string name, KeyValuePair<Collider, Collider> p)
		{
			if (p.Value) p.Value.gameObject.SendMessage(name, p.Key, SendMessageOptions.DontRequireReceiver);
			if (p.Key) p.Key.gameObject.SendMessage(name, p.Value, SendMessageOptions.DontRequireReceiver);
		}

		// The pointer: the collider on the ray from the main camera through the mouse.
		static void Pointer()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			Collider under = cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane) ? hit.collider : null;
			if (!ReferenceEquals(under, hovered))
			{
				if (hovered) hovered.gameObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				hovered = under;
				if (under) under.gameObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			// Only enter, exit, down and up messages are sent here; Unity also sends OnMouseOver,
			// OnMouseDrag and OnMouseUpAsButton.
			if (Input.GetMouseButtonDown(0) && under) { pressed = under; under.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				Collider p = pressed;
				pressed = null;
				if (p) p.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}

		// A renderer is visible when its centre is in front of the main camera and on screen.
		static partial void LateStep()
		{
			Camera cam = Camera.main;
			foreach (Renderer r in Live<Renderer>())
			{
				Vector3 s = cam ? cam.WorldToScreenPoint(r.bounds.center) : Vector3.zero;
				bool visible = r.enabled && cam && s.z > cam.nearClipPlane && s.z < cam.farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
				if (visible == r.isVisible) continue;
				r.isVisible = visible;
				r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
