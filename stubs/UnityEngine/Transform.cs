// Stand-in for UnityEngine.Transform (Unity 4): the parent/children tree with local position, rotation and
// scale; world position and rotation computed through the parents; Find by name or path among the children,
// GetChild, Translate and Rotate in local space. Enumerating a Transform yields its children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = new Vector3(0f, 0f, 0f);
		Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScl = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { internal get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles
		{
			get { return ToEuler(localRot); }
			set { localRot = FromEuler(value); }
		}

		internal Vector3 eulerAngles
		{
			get { return ToEuler(rotation); }
		}

		public Vector3 position
		{
			get { return parentT is null ? localPos : parentT.PointToWorld(localPos); }
			set { localPos = parentT is null ? value : parentT.PointToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? localRot : Mul(parentT.rotation, localRot); }
			set { localRot = parentT is null ? value : Mul(Inverse(parentT.rotation), value); }
		}

		internal Vector3 lossyScale
		{
			get { return parentT is null ? localScl : Scale(parentT.lossyScale, localScl); }
		}

		/// <summary>Setting it turns the object to look along the value, with the world up as up.</summary>
		public Vector3 forward
		{
			get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); }
			set { if (Length(value) > 1e-6f) rotation = LookRotation(value); }
		}

		public Vector3 right { get { return Rotate(rotation, new Vector3(1f, 0f, 0f)); } }

		/// <summary>Setting the parent keeps the world position, rotation and scale, as Unity 4 does.</summary>
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (!(t.parentT is null)) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>A child by name, or a descendant by path "a/b"; inactive children count too.</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public void Translate(float x, float y, float z)
		{
			position = position + Rotate(rotation, new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulerAngles) { localRot = Mul(localRot, FromEuler(eulerAngles)); }

		public void Rotate(Vector3 axis, float angle) { localRot = Mul(localRot, AngleAxis(angle, axis)); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal bool IsUnder(Transform other)
		{
			for (var t = this; !(t is null); t = t.parentT)
				if (ReferenceEquals(t, other)) return true;
			return false;
		}

		void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentT)) return;
			if (!(newParent is null) && newParent.IsUnder(this))
			{
				Debug.LogError("Cannot make " + go.name + " a child of its own descendant " + newParent.go.name);
				return;
			}
			Vector3 worldPos = position, worldScale = lossyScale;
			Quaternion worldRot = rotation;
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = newParent;
			if (!(newParent is null)) newParent.children.Add(this);
			position = worldPos;
			rotation = worldRot;
			if (newParent is null) localScl = worldScale;
			else
			{
				Vector3 p = newParent.lossyScale;
				localScl = new Vector3(Div(worldScale.x, p.x), Div(worldScale.y, p.y), Div(worldScale.z, p.z));
			}
			// The active state and the scene/asset membership follow the new parent.
			EngineHost.RefreshTree(go);
		}

		/// <summary>Places a copied tree's node under its copied parent, keeping the local values.</summary>
		internal void AttachRaw(Transform newParent)
		{
			parentT = newParent;
			newParent.children.Add(this);
		}

		internal void CopyLocal(Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
			localScl = from.localScl;
		}

		internal void Detach()
		{
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = null;
		}

		internal Vector3 PointToWorld(Vector3 local)
		{
			Vector3 p = localPos + Rotate(localRot, Scale(localScl, local));
			return parentT is null ? p : parentT.PointToWorld(p);
		}

		internal Vector3 PointToLocal(Vector3 world)
		{
			Vector3 p = (parentT is null ? world : parentT.PointToLocal(world)) - localPos;
			p = Rotate(Inverse(localRot), p);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		// Quaternion arithmetic kept here so the tree does not hang on more of Quaternion than the game uses.
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		static float Length(Vector3 v) { return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); }
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		static Vector3 Normalized(Vector3 v) { float l = Length(v); return new Vector3(v.x / l, v.y / l, v.z / l); }

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part of q
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (len == 0f) return new Quaternion(0f, 0f, 0f, 1f);
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half) / len;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		/// <summary>The rotation whose z axis is forward and whose y axis leans to the world up.</summary>
		static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = Normalized(forward);
			Vector3 r = Cross(new Vector3(0f, 1f, 0f), f);
			r = Length(r) < 1e-6f ? new Vector3(1f, 0f, 0f) : Normalized(r);   // looking straight up or down
			Vector3 u = Cross(f, r);
			// rotation matrix with columns r, u, f to a quaternion
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22, s;
			if (trace > 0f)
			{
				s = (float)Math.Sqrt(trace + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22)
			{
				s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
		}

		/// <summary>Unity's Euler order: z, then x, then y (q = qy * qx * qz), in degrees.</summary>
		static Quaternion FromEuler(Vector3 e)
		{
			var qx = AngleAxis(e.x, new Vector3(1f, 0f, 0f));
			var qy = AngleAxis(e.y, new Vector3(0f, 1f, 0f));
			var qz = AngleAxis(e.z, new Vector3(0f, 0f, 1f));
			return Mul(Mul(qy, qx), qz);
		}

		static Vector3 ToEuler(Quaternion q)
		{
			double sinX = 2.0 * (q.w * q.x - q.y * q.z);
			double x, y, z;
			if (Math.Abs(sinX) < 0.99999)
			{
				x = Math.Asin(sinX);
				y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
				z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
			}
			else
			{
				x = Math.PI / 2 * Math.Sign(sinX);
				y = Math.Atan2(2.0 * (q.w * q.y - q.x * q.z), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
				z = 0.0;
			}
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}

		static float Degrees(double radians)
		{
			double d = radians * 180.0 / Math.PI % 360.0;
			if (d < 0) d += 360.0;
			if (d > 359.9995) d = 0.0;   // rounding of a full turn
			return (float)d;
		}
	}

	public class UnityException : Exception
	{
		internal UnityException(string message) : base(message) { }
	}
}
