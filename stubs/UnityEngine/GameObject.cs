// Stand-in for UnityEngine.GameObject (Unity 4): a named object holding its Transform and components, with
// the active flag (activeSelf / activeInHierarchy), layer and tag, AddComponent / GetComponent(s)(InChildren),
// SendMessage, and the static Find (name or "a/b" path) and FindGameObjectWithTag over
// the live scene. Life-cycle calls go through EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;   // DontDestroyOnLoad
		internal bool assetRoot;    // registered as a prefab / resource: its tree is out of the scene
		readonly Transform tr;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			EngineHost.AddObject(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }

		public string tag
		{
			internal get { return tagName; }
			set { tagName = value ?? "Untagged"; }
		}

		public bool activeSelf { get { return activeFlag; } }

		internal bool activeInHierarchy
		{
			get { return activeFlag && (tr.parentT is null || tr.parentT.go.activeInHierarchy); }
		}

		/// <summary>True when this object's tree is a registered asset (prefab), not part of the scene.</summary>
		internal bool IsAsset { get { return tr.root.go.assetRoot; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			EngineHost.RefreshTree(this);
		}

		/// <summary>Unity 4's obsolete form: sets the flag on every object of the subtree.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (var g in Subtree()) g.activeFlag = state;
			EngineHost.RefreshTree(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.AddBehaviour(mb);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb) EngineHost.Refresh(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var c in components)
				if (c is T t && !c.isDestroyed) found.Add(t);
			return found.ToArray();
		}

		/// <summary>Depth first over this object and its children; like Unity 4, only active objects count.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (var g in Subtree())
				if (g.activeInHierarchy && g.GetComponent(typeof(T)) is T found) return found;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			foreach (var g in Subtree())
				if (includeInactive || g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
			return found.ToArray();
		}

		/// <summary>This object and all its descendants, depth first.</summary>
		internal List<GameObject> Subtree()
		{
			var list = new List<GameObject>();
			CollectSubtree(list);
			return list;
		}

		void CollectSubtree(List<GameObject> list)
		{
			list.Add(this);
			foreach (var child in tr.children.ToArray()) child.go.CollectSubtree(list);
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, null, false, options, false); }
		internal void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.Send(this, methodName, value, true, options, false); }

		/// <summary>An active scene object by name, or by path "a/b" (a leading '/' means from a root).</summary>
		public static GameObject Find(string name) { return EngineHost.FindByPath(name); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in EngineHost.SceneObjects())
				if (g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
	}
}
