// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity 4): a component reaches its
// GameObject, Transform and sibling components; Behaviour has the enabled flag (OnEnable / OnDisable);
// MonoBehaviour has coroutines, Invoke and print. The engine calls a MonoBehaviour's Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy... by name through reflection (see EngineHost).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go is null ? null : go.transform; } }

		internal override string GetName() { return go is null ? base.GetName() : go.name; }

		internal override void SetName(string value)
		{
			if (go is null) base.SetName(value);
			else go.name = value;
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && !(go is null)) EngineHost.Refresh(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;       // Awake was called
		internal bool started;      // Start was called
		internal bool enableSent;   // OnEnable was the last of OnEnable/OnDisable sent: active, enabled and live

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }

		/// <summary>Calls the named method (no argument) and runs the IEnumerator it returns.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Scheduler.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName); }
		public void StopAllCoroutines() { Scheduler.Stop(this, null); }

		/// <summary>Calls the named method by reflection after <paramref name="time"/> simulated seconds.</summary>
		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}
}
