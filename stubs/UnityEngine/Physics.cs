// Engine stand-in: physics in the plainest working form for a side-scroller. Colliders are boxes in
// world space (rotation ignored); CharacterController.Move stops at solid boxes; triggers report
// enter and exit once a frame; Physics.Raycast hits the nearest box; orthographic cameras cast rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	internal struct Box
	{
		public Vector3 min, max;
		public bool Overlaps(Box o, int skipAxis)
		{
			for (int a = 0; a < 3; a++)
				if (a != skipAxis && (max[a] <= o.min[a] + 1e-4f || min[a] >= o.max[a] - 1e-4f)) return false;
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Box WorldBox() { Vector3 p = transform.position; return new Box { min = p, max = p }; }
		internal bool Solid { get { return enabled && !isTrigger && !m_destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Box WorldBox()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			return new Box { min = c - h, max = c + h };
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 normal, point, moveDirection;
		public float moveLength;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public CharacterController controller;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f;
		public bool isGrounded;
		public CollisionFlags collisionFlags;
		public Vector3 velocity;

		internal override Box WorldBox()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			Vector3 h = new Vector3(r, Math.Max(height * Math.Abs(s.y) * 0.5f, r), r);
			return new Box { min = c - h, max = c + h };
		}

		/// <summary>Moves axis by axis (x, y, z), each stopped at the first solid box ahead.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = new List<Collider>();
			if (enabled)
				foreach (Object o in Engine.FindObjects(typeof(Collider), false))
				{
					Collider c = (Collider)o;
					if (c.Solid && !(c is CharacterController) && c.gameObject != gameObject) solids.Add(c);
				}
			Vector3 start = transform.position;
			for (int axis = 0; axis < 3; axis++)
			{
				float delta = motion[axis];
				if (delta == 0) continue;
				Box me = WorldBox();
				float allowed = delta;
				Collider hit = null;
				foreach (Collider c in solids)
				{
					Box o = c.WorldBox();
					if (!me.Overlaps(o, axis)) continue;
					// A box whose top is at most stepOffset above the feet is a step: moving sideways does
					// not stop at it, and moving down stands on it (a floor that rose into the feet).
					float rise = o.max.y - me.min.y <= stepOffset ? stepOffset : 0f;
					if (axis != 1 && rise > 0) continue;
					if (delta > 0 && o.min[axis] >= me.max[axis] - 1e-3f && o.min[axis] - me.max[axis] < allowed) { allowed = Math.Max(0, o.min[axis] - me.max[axis]); hit = c; }
					if (delta < 0 && o.max[axis] <= me.min[axis] + 1e-3f + rise && o.max[axis] - me.min[axis] > allowed) { allowed = Math.Min(rise, o.max[axis] - me.min[axis]); hit = c; }
				}
				Vector3 step = Vector3.zero;
				step[axis] = allowed;
				transform.position += step;
				if (hit == null) continue;
				Vector3 normal = Vector3.zero;
				normal[axis] = delta > 0 ? -1 : 1;
				flags |= axis == 1 ? (delta < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
				hits.Add(new ControllerColliderHit { collider = hit, normal = normal, point = transform.position, controller = this, moveDirection = motion.normalized, moveLength = Math.Abs(allowed) });
			}
			velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			collisionFlags = flags;
			foreach (ControllerColliderHit h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			return flags;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point, normal;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (Object o in Engine.FindObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (!c.enabled || c is CharacterController) continue;
				Box b = c.WorldBox();
				float tmin = 0, tmax = distance;
				bool miss = false;
				for (int a = 0; a < 3 && !miss; a++)
				{
					if (Math.Abs(d[a]) < 1e-8f) { miss = origin[a] < b.min[a] || origin[a] > b.max[a]; continue; }
					float t1 = (b.min[a] - origin[a]) / d[a], t2 = (b.max[a] - origin[a]) / d[a];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (miss || tmin >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin, normal = -d };
			}
			return hitInfo.collider != null;
		}

		/// <summary>Once a frame: trigger enter and exit between the character controllers and the trigger boxes.</summary>
		internal static void UpdateTriggers()
		{
			List<Collider> triggers = new List<Collider>(), movers = new List<Collider>();
			foreach (Object o in Engine.FindObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (!c.enabled) continue;
				if (c is CharacterController) movers.Add(c);
				else if (c.isTrigger) triggers.Add(c);
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider m in movers)
			{
				Box mb = m.WorldBox();
				foreach (Collider t in triggers)
					if (t.gameObject != m.gameObject && mb.Overlaps(t.WorldBox(), -1)) now.Add(new KeyValuePair<Collider, Collider>(m, t));
			}
			foreach (KeyValuePair<Collider, Collider> p in now)
				if (!s_touching.Contains(p)) Notify(p, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in s_touching)
				if (!now.Contains(p) && !p.Key.m_destroyed && !p.Value.m_destroyed) Notify(p, "OnTriggerExit");
			s_touching.Clear();
			s_touching.UnionWith(now);
		}

		static void Notify(KeyValuePair<Collider, Collider> p, string message)
		{
			p.Value.gameObject.SendMessage(message, p.Key, SendMessageOptions.DontRequireReceiver);
			if (!p.Key.m_destroyed) p.Key.gameObject.SendMessage(message, p.Value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = Screen.height / 2f;
		public bool orthographic = true;
		public float depth;

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindObjects(typeof(Camera), false))
					if (((Camera)o).enabled && ((Camera)o).gameObject.tag == "MainCamera") return (Camera)o;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0);
			return new Ray(transform.position + transform.rotation * local, transform.forward);
		}
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!s_layers.TryGetValue(layerName, out layer)) s_layers[layerName] = layer = 8 + s_layers.Count;
			return layer;
		}
	}
}
