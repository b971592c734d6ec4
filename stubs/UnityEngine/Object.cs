// Stand-in for UnityEngine.Object (Unity 4): the base of every engine object, with Unity's null rule
// (a destroyed object compares equal to null and is false as a bool), Destroy at the end of the frame,
// DontDestroyOnLoad, Instantiate and FindObjectOfType. Also SendMessageOptions and the
// HideInInspector / ExecuteInEditMode attributes. The work is done by EngineHost (EngineHost.cs).
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";	// as in Unity, an unnamed object (a new Material) is named ""
		internal bool isDestroyed;      // gone: equals null from now on
		internal bool destroyQueued;    // Destroy() was called; it goes at the end of the frame

		/// <summary>A component's name is its GameObject's name, as in Unity.</summary>
		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && IsNull(this);
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
		public static void DestroyObject(Object obj) { EngineHost.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { EngineHost.KeepOnLoad(target); }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type) { return EngineHost.FindObjectOfType(type); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
