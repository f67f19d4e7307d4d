// Stand-in for Unity's physics queries: Physics.Raycast against box-shaped colliders, LayerMask, Ray, RaycastHit, colliders and the CharacterController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct LayerMask
	{
		int m_Mask;
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	/// <summary>Base of the colliders. Shapes are treated as world-space boxes (see bounds).</summary>
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>The shape's world box: the local box rotated (absolute rotation matrix) and scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				LocalBox(out Vector3 c, out Vector3 size);
				Transform t = transform;
				Vector3 e = Vector3.Scale(size * 0.5f, t.lossyScale);
				e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
				Quaternion q = t.rotation;
				Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
				Vector3 we = new Vector3(
					Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
					Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
					Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
				return new Bounds { center = t.TransformPoint(c), extents = we };
			}
		}
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }
		/// <summary>Takes part in physics: enabled, on an active object.</summary>
		internal bool Participates { get { return enabled && !m_Destroyed && m_GameObject != null && m_GameObject.m_Live; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center; float d = radius * 2, h = Math.Max(height, d);
			s = direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
		}
	}

	public class ControllerColliderHit
	{
		/// <summary>
		/// This stub drops point, normal and moveDirection and exposes no such properties, which
		/// Unity's ControllerColliderHit has.
		/// </summary>
		public ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal, Vector3 moveDirection)
		{
			this.controller = controller; this.collider = collider;
		}
		public CharacterController controller { get; }
		public Collider collider { get; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Moves by Move(); afterwards it stands on the highest collider top beneath its feet (within stepOffset of where the feet were) or on y = 0 when there is none.</summary>
	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; } = Vector3.zero;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; float d = radius * 2; s = new Vector3(d, Math.Max(height, d), d); }

		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			float oldBottom = bounds.min.y;
			t.position = start + motion;
			Bounds b = bounds;
			float feet = b.min.y, reach = Math.Max(oldBottom, feet) + stepOffset;
			float ground = float.NegativeInfinity;
			foreach (GameObject go in Host.LiveObjects())
				foreach (Component comp in go.m_Components)
				{
					if (!(comp is Collider c) || c == this || c.isTrigger || !c.Participates || c.transform.IsChildOf(t) || Physics.GetIgnoreCollision(this, c)) continue;
					Bounds o = c.bounds;
					float top = o.max.y;
					if (top > reach || o.min.x > b.max.x || o.max.x < b.min.x || o.min.z > b.max.z || o.max.z < b.min.z) continue;
					if (top > ground) ground = top;
				}
			if (float.IsNegativeInfinity(ground)) ground = 0f;
			isGrounded = feet <= ground + 1e-3f;
			if (isGrounded && feet != ground) t.position += new Vector3(0, ground - feet, 0);
			// Only Below or None is ever reported here; walls and ceilings are not tested, unlike
			// Unity, whose Move also stops at them and reports Sides and Above.
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool queriesHitTriggers { get; set; } = true;
		static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();

		/// <summary>Recorded; CharacterController ground checks skip ignored pairs.</summary>
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			if (ignore) { s_Ignored.Add((a, b)); s_Ignored.Add((b, a)); }
			else { s_Ignored.Remove((a, b)); s_Ignored.Remove((b, a)); }
		}
		public static bool GetIgnoreCollision(Collider a, Collider b) { return s_Ignored.Contains((a, b)); }
		internal static void Reset() { s_Ignored.Clear(); queriesHitTriggers = true; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Cast(origin, direction, maxDistance, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(origin, direction, maxDistance, layerMask, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo); }

		/// <summary>Nearest hit among enabled colliders of active objects on the mask's layers; a ray starting inside a box does not hit that box.</summary>
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Host.LiveObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component comp in go.m_Components)
				{
					if (!(comp is Collider c) || !c.Participates || (c.isTrigger && !queriesHitTriggers)) continue;
					// The ray is tested against the axis-aligned world box from bounds, so
					// spheres, capsules and rotated boxes are hit on that enclosing box rather
					// than on their real shape as in Unity.
					if (RayBox(origin, d, c.bounds, out float dist, out Vector3 normal) && dist <= best)
					{
						best = dist; found = true;
						// Only collider and distance are kept; the normal from RayBox is dropped,
						// and this RaycastHit has no point or normal, which Unity's has.
						hit = new RaycastHit { collider = c, distance = dist };
					}
				}
			}
			return found;
		}

		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist, out Vector3 normal)
		{
			dist = 0; normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0 || axis < 0) return false; // starts inside, or behind
			dist = tmin;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1 : 1;
			normal = n;
			return true;
		}
	}
}
