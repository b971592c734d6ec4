// Stand-in for UnityEngine.AndroidJavaObject and UnityEngine.AndroidJavaClass: there is no Java VM.
// A host registers a C# stand-in for a Java class with AndroidJavaObject.RegisterNative(javaClassName, factory);
// new AndroidJavaObject(name, args) makes one through the factory (an AndroidJavaClass calls it with no
// arguments for the object that answers its static calls). Call/Call<T>/CallStatic invoke the same-named
// public method on it by reflection and GetStatic<T> reads the same-named field or property; a result asked
// for as AndroidJavaObject is wrapped in one. For a class nobody registered (or a missing member) the call
// is logged through Debug.Log and gives default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Func<object[], object>> s_Natives = new Dictionary<string, Func<object[], object>>();

		public static void RegisterNative(string javaClassName, Func<object[], object> factory) { s_Natives[javaClassName] = factory; }

		internal readonly string m_ClassName;
		internal object m_Target;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Func<object[], object> factory;
			if (s_Natives.TryGetValue(className, out factory)) m_Target = factory(Unwrap(args));
			else Debug.Log("AndroidJavaObject " + className + Describe(args));
		}

		internal static Func<object[], object> Factory(string className)
		{
			Func<object[], object> factory;
			return s_Natives.TryGetValue(className, out factory) ? factory : null;
		}

		// A native receives the stand-in objects, not their wrappers.
		static object[] Unwrap(object[] args)
		{
			return (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_Target : a).ToArray();
		}

		// Wraps an object that a native stand-in handed back.
		AndroidJavaObject(object target)
		{
			m_ClassName = target.GetType().Name;
			m_Target = target;
		}

		// For AndroidJavaClass: no instance is made here.
		internal AndroidJavaObject(string className, bool isClass) { m_ClassName = className; }

		static string Describe(object[] args)
		{
			return "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")";
		}

		public void Call(string methodName, params object[] args) { Invoke<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Invoke<object>(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			if (m_Target != null)
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
				Type type = m_Target.GetType();
				PropertyInfo p = type.GetProperty(fieldName, flags);
				if (p != null) return Convert<T>(p.GetValue(p.GetMethod.IsStatic ? null : m_Target));
				FieldInfo f = type.GetField(fieldName, flags);
				if (f != null) return Convert<T>(f.GetValue(f.IsStatic ? null : m_Target));
			}
			Debug.Log("AndroidJavaObject " + m_ClassName + ".GetStatic " + fieldName);
			return default(T);
		}

		T Invoke<T>(string methodName, object[] args)
		{
			args = Unwrap(args);
			if (m_Target != null)
			{
				foreach (MethodInfo m in m_Target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				{
					if (m.Name != methodName || !Fits(m.GetParameters(), args)) continue;
					return Convert<T>(m.Invoke(m.IsStatic ? null : m_Target, args));
				}
			}
			Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName + Describe(args));
			return default(T);
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
			{
				if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
			}
			return true;
		}

		static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T t) return t;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
			Func<object[], object> factory = Factory(className);
			if (factory != null) m_Target = factory(new object[0]);
			else Debug.Log("AndroidJavaClass " + className);
		}
	}
}
