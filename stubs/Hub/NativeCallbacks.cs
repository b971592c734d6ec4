// Stand-in for the native side's UnitySendMessage used by the publisher's SDK plugins (hub, active user):
// an answer reaches the game on a later frame, as a native callback does, by SendMessage to the named
// GameObject and method with one string.
using System.Collections.Generic;
using UnityEngine;

namespace C2SHub2Plugin
{
	public class NativeCallbacks : MonoBehaviour
	{
		struct Pending { public GameObject target; public string objectName; public string method; public string message; }

		static NativeCallbacks runner;
		static readonly List<Pending> queue = new List<Pending>();

		/// <summary>Answers the given object (by reference, as the hub SDK keeps it).</summary>
		internal static void Send(GameObject target, string method, string message)
		{
			Add(new Pending { target = target, method = method, message = message });
		}

		/// <summary>Answers the object found by name at delivery time, as UnitySendMessage does.</summary>
		internal static void Send(string objectName, string method, string message)
		{
			Add(new Pending { objectName = objectName, method = method, message = message });
		}

		static void Add(Pending p)
		{
			if (!runner)
			{
				queue.Clear();
				GameObject go = new GameObject("C2SNativeCallbacks");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<NativeCallbacks>();
			}
			queue.Add(p);
		}

		void Update()
		{
			Pending[] due = queue.ToArray();
			queue.Clear();
			foreach (Pending p in due)
			{
				GameObject go = p.objectName != null ? GameObject.Find(p.objectName) : p.target;
				if (go) go.SendMessage(p.method, p.message);
			}
		}
	}
}
