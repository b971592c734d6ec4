// Stand-in for UnityEngine's physics (Collider, BoxCollider, Rigidbody, CharacterController,
// ControllerColliderHit, Physics, RaycastHit): the physics world is the live scene's active, enabled colliders,
// each a box in its object's space (a BoxCollider's center and size; a CharacterController the box around the
// engine's default capsule, radius 0.5 and height 2) placed in the world through the Transform tree.
// Raycast, RaycastAll and CheckSphere are computed against those boxes within the distance and layer mask.
// Once a frame, before Update, the engine's messages are sent: OnTriggerEnter / OnTriggerExit to both objects
// when a trigger and a collider, one of them on an object with a Rigidbody or CharacterController, start or
// stop overlapping; OnMouseDown / OnMouseDrag / OnMouseUp to the object whose collider is under
// Input.mousePosition through Camera.main when the host presses, holds and lets go mouse button 0.
// Nothing moves by physics: bodies keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class CharacterController : Collider
	{
	}

	public class ControllerColliderHit
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		internal float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		// Every layer but "Ignore Raycast", as the engine's default mask.
		const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static GameObject s_MouseTarget;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		/// <summary>The nearest hit within the distance on the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Hits(ray, distance, layerMask))
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return Hits(ray, distance, DefaultRaycastLayers).ToArray(); }

		/// <summary>True when a collider on the mask's layers has a point within radius of position.</summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				Bounds(c, out min, out max);
				Vector3 p = c.transform.PointToLocal(position);
				Vector3 nearest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
				if (Vector3.Distance(c.transform.PointToWorld(nearest), position) <= radius) return true;
			}
			return false;
		}

		// A ray that starts inside a box does not hit it, as in the engine.
		static List<RaycastHit> Hits(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				Bounds(c, out min, out max);
				// The box's space is an affine image of the world's, so the ray's parameter stays the world distance.
				Vector3 o = c.transform.PointToLocal(ray.origin);
				Vector3 d = c.transform.PointToLocal(ray.origin + ray.direction) - o;
				float enter = float.NegativeInfinity, exit = distance;
				if (Slab(o.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(o.y, d.y, min.y, max.y, ref enter, ref exit)
					&& Slab(o.z, d.z, min.z, max.z, ref enter, ref exit) && enter >= 0f)
					hits.Add(new RaycastHit { point = ray.GetPoint(enter), collider = c, distance = enter });
			}
			return hits;
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			enter = Math.Max(enter, Math.Min(a, b));
			exit = Math.Min(exit, Math.Max(a, b));
			return enter <= exit;
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject g in EngineHost.SceneObjects())
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					foreach (Component c in g.components.ToArray())
						if (c is Collider col && col.enabled && !c.isDestroyed) yield return col;
		}

		static void Bounds(Collider c, out Vector3 min, out Vector3 max)
		{
			BoxCollider box = c as BoxCollider;
			Vector3 center = box is null ? Vector3.zero : box.center;
			Vector3 half = box is null ? new Vector3(0.5f, 1f, 0.5f) : box.size / 2f;
			min = center - half;
			max = center + half;
		}

		static Vector3[] Corners(Collider c)
		{
			Vector3 min, max;
			Bounds(c, out min, out max);
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = c.transform.PointToWorld(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
			return corners;
		}

		// Two boxes overlap unless one of their axes, or a cross of an axis of each, separates them.
		static bool Overlap(Collider a, Collider b)
		{
			Vector3[] ca = Corners(a), cb = Corners(b);
			Vector3[] units = { Vector3.right, Vector3.up, Vector3.forward };
			List<Vector3> axes = new List<Vector3>();
			foreach (Vector3 u in units)
			{
				axes.Add(a.transform.rotation * u);
				axes.Add(b.transform.rotation * u);
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					Vector3 x = a.transform.rotation * units[i], y = b.transform.rotation * units[j];
					axes.Add(new Vector3(x.y * y.z - x.z * y.y, x.z * y.x - x.x * y.z, x.x * y.y - x.y * y.x));
				}
			foreach (Vector3 axis in axes)
			{
				if (axis.sqrMagnitude < 1e-9f) continue;
				float aMin = ca.Min(p => Vector3.Dot(p, axis)), aMax = ca.Max(p => Vector3.Dot(p, axis));
				float bMin = cb.Min(p => Vector3.Dot(p, axis)), bMax = cb.Max(p => Vector3.Dot(p, axis));
				if (aMax < bMin || bMax < aMin) return false;
			}
			return true;
		}

		static bool HasBody(Collider c) { return c is CharacterController || c.GetComponent<Rigidbody>() != null; }

		/// <summary>The frame's trigger messages: Enter for the pairs that began to overlap, Exit for those that stopped.</summary>
		internal static void SendTriggerMessages()
		{
			List<Collider> all = Colliders(~0).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.go != b.go && (a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(a, b)) now.Add((a, b));
				}
			HashSet<(Collider, Collider)> before = s_Touching;
			s_Touching = now;
			foreach (var (a, b) in now)
				if (!before.Contains((a, b))) SendPair("OnTriggerEnter", a, b);
			// A pair that is gone because a collider left the world says nothing.
			foreach (var (a, b) in before)
				if (!now.Contains((a, b)) && all.Contains(a) && all.Contains(b)) SendPair("OnTriggerExit", a, b);
		}

		static void SendPair(string message, Collider a, Collider b)
		{
			EngineHost.Send(a.go, message, b, true, SendMessageOptions.DontRequireReceiver, false);
			EngineHost.Send(b.go, message, a, true, SendMessageOptions.DontRequireReceiver, false);
		}

		/// <summary>The frame's mouse messages: Down to the collider under the mouse, Drag while held, Up on release.</summary>
		internal static void SendMouseMessages()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Camera cam = Camera.main;
				RaycastHit hit;
				s_MouseTarget = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane - cam.nearClipPlane)
					? hit.collider.go : null;
				SendMouse("OnMouseDown");
			}
			else if (Input.GetMouseButton(0)) SendMouse("OnMouseDrag");
			if (Input.GetMouseButtonUp(0))
			{
				SendMouse("OnMouseUp");
				s_MouseTarget = null;
			}
		}

		static void SendMouse(string message)
		{
			if (s_MouseTarget != null) EngineHost.Send(s_MouseTarget, message, null, false, SendMessageOptions.DontRequireReceiver, false);
		}

		internal static void ResetState()
		{
			s_Touching = new HashSet<(Collider, Collider)>();
			s_MouseTarget = null;
		}
	}
}
