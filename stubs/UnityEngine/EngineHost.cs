// Not part of Unity: the host side of the UnityEngine stand-in. It holds the live scene (every GameObject and
// MonoBehaviour), runs the player loop one frame at a time for the example program and the tests, sends the
// life-cycle messages by reflection (Awake, OnEnable, Start, then each frame one fixed step of FixedUpdate before
// Update, LateUpdate and OnGUI), destroys objects at the end of the frame, copies trees for Instantiate,
// loads (empty) scenes and keeps the registered Resources assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();          // creation order, assets too
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();  // creation order
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<PendingLoad> loads = new List<PendingLoad>();
		static readonly List<string> levelNames = new List<string>();                // OnLevelWasLoaded index
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<string> assetOrder = new List<string>();
		static readonly Dictionary<string, GameObject> placeholders = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static int frame;           // number of the current frame, or of the last one run
		internal static bool inFrame, atEndOfFrame;

		sealed class PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation op;
			public int dueFrame;
		}

		/// <summary>Every Debug.Log / LogError line and the engine's notes ("Application.Quit"...).</summary>
		public static List<string> Log { get; } = new List<string>();

		/// <summary>Exceptions thrown by game scripts called by the engine (logged as Unity does, and kept here).</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		/// <summary>Raised right after scene X is loaded (it loads empty): the handler builds what it would hold.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>The project's data folder.</summary>
		public static string DataFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

		/// <summary>Frames run since the last Reset.</summary>
		public static int FrameCount { get { return frame; } }

		/// <summary>For the other stand-ins of this assembly (GUI, Input...): their own state to clear on Reset.</summary>
		internal static event Action Resetting;

		/// <summary>Raised just before and just after the frame's OnGUI pass.</summary>
		internal static event Action GuiPassStarting, GuiPassEnded;

		/// <summary>Raised at the very end of each frame (after destroys, before time advances).</summary>
		internal static event Action FrameEnding;

		// ---------------------------------------------------------------- host API

		/// <summary>
		/// Drops every object and asset registration (no OnDisable/OnDestroy: they are just gone), the pending
		/// loads, coroutines and timers, the SceneLoaded handlers, the logs; time goes back to 0 and
		/// loadedLevelName to "". PlayerPrefs are read again from their file. Platform and the like are kept.
		/// </summary>
		public static void Reset()
		{
			foreach (var g in objects)
			{
				g.isDestroyed = true;
				foreach (var c in g.components) c.isDestroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			loads.Clear();
			levelNames.Clear();
			assets.Clear();
			assetOrder.Clear();
			placeholders.Clear();
			Scheduler.Clear();
			SceneLoaded = null;
			frame = 0;
			inFrame = atEndOfFrame = false;
			Time.Reset();
			Application.loadedLevelName = "";
			PlayerPrefs.Invalidate();
			Resetting?.Invoke();
			Log.Clear();
			Errors.Clear();
		}

		/// <summary>One frame of the player loop (see the brief's host contract for the order).</summary>
		public static void Frame()
		{
			if (inFrame) throw new InvalidOperationException("EngineHost.Frame called during a frame");
			inFrame = true;
			frame++;
			try
			{
				RunLoads();
				foreach (var mb in behaviours.ToArray())
					if (!mb.started && mb.enableSent && !mb.isDestroyed)
					{
						mb.started = true;
						CallMessage(mb, "Start");
					}
				UpdatePass("FixedUpdate");
				Physics.SendTriggerMessages();
				Physics.SendMouseMessages();
				UpdatePass("Update");
				Scheduler.RunPass(false);
				Scheduler.RunInvokes();
				UpdatePass("LateUpdate");
				GuiPassStarting?.Invoke();
				UpdatePass("OnGUI");
				GuiPassEnded?.Invoke();
				atEndOfFrame = true;
				Scheduler.RunPass(true);
				FlushDestroyQueue();
				behaviours.RemoveAll(b => b.isDestroyed);
				objects.RemoveAll(g => g.isDestroyed);
				FrameEnding?.Invoke();
				Time.Advance();
			}
			finally
			{
				inFrame = atEndOfFrame = false;
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames && !done(); i++) Frame();
			return done();
		}

		/// <summary>
		/// Makes go (and its tree) the asset at resourcePath: out of the scene, not found by Find, no life cycle.
		/// Components added to it afterwards get no Awake; Instantiate copies it into the scene.
		/// </summary>
		public static void RegisterPrefab(string resourcePath, GameObject go)
		{
			go.transform.Detach();
			go.assetRoot = true;
			RefreshTree(go);
			RegisterAsset(resourcePath, go);
		}

		/// <summary>Any other asset (a Texture2D...) for Resources.Load; a GameObject goes through RegisterPrefab.</summary>
		public static void RegisterAsset(string resourcePath, Object asset)
		{
			if (asset is GameObject g && !g.assetRoot) { RegisterPrefab(resourcePath, g); return; }
			string key = AssetKey(resourcePath);
			if (!assets.ContainsKey(key)) assetOrder.Add(key);
			assets[key] = asset;
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (var mb in LiveBehaviours()) CallMessage(mb, "OnApplicationPause", paused);
		}

		/// <summary>Sends OnApplicationQuit and saves the PlayerPrefs, as Unity does on quitting.</summary>
		public static void ApplicationQuit()
		{
			foreach (var mb in LiveBehaviours()) CallMessage(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// ---------------------------------------------------------------- scene registry

		internal static void AddObject(GameObject g) { objects.Add(g); }
		internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

		/// <summary>Live objects of the scene (not assets, not destroyed), active or not, in creation order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var g in objects.ToArray())
				if (!g.isDestroyed && !g.IsAsset) yield return g;
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.isDestroyed && mb.awoken && mb.go.activeInHierarchy && !mb.go.IsAsset) yield return mb;
		}

		internal static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool fromRoot = path[0] == '/';
			var parts = path.Trim('/').Split('/');
			foreach (var g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && !(t is null) && t.go.name == parts[i]; i--) t = t.parentT;
				if (i < 0 && (!fromRoot || t is null)) return g;
			}
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (var g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (var c in g.components)
					if (type.IsInstanceOfType(c) && !c.isDestroyed && (!(c is Behaviour b) || b.enabledFlag)) return c;
			}
			return null;
		}

		// ---------------------------------------------------------------- life cycle

		/// <summary>
		/// Brings a behaviour in line with its object's state: Awake the first time its object is live and
		/// active, then OnEnable / OnDisable when "active, enabled and live" changes. An object that leaves the
		/// active scene loses its coroutines.
		/// </summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.isDestroyed) return;
			bool live = mb.go.activeInHierarchy && !mb.go.IsAsset;
			if (!live) Scheduler.StopAll(mb);
			if (live && !mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake");
				if (mb.isDestroyed) return;
				live = mb.go.activeInHierarchy && !mb.go.IsAsset;
			}
			bool on = live && mb.enabledFlag;
			if (on == mb.enableSent) return;
			mb.enableSent = on;
			CallMessage(mb, on ? "OnEnable" : "OnDisable");
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (var g in root.Subtree())
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour mb) Refresh(mb);
		}

		static void UpdatePass(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && mb.enableSent && !mb.isDestroyed) CallMessage(mb, message);
		}

		/// <summary>An instance method by name and argument count, public or not, searched up the base classes.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methodCache.TryGetValue(key, out var found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount);
			methodCache[key] = found;
			return found;
		}

		/// <summary>Sends a life-cycle message (with one argument, or none if the script takes none).</summary>
		static void CallMessage(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null && args.Length > 0) { m = FindMethod(mb.GetType(), name, 0); args = null; }
			if (m != null) CallMethod(mb, m, args != null && args.Length == 0 ? null : args);
		}

		/// <summary>Calls a script method; an IEnumerator result runs as a coroutine; an exception is reported.</summary>
		internal static void CallMethod(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return; }
			catch (Exception e) { Report(e); return; }
			if (result is IEnumerator routine && !mb.isDestroyed) mb.StartCoroutine(routine);
		}

		/// <summary>A script's exception: logged like Unity's console does, and kept in Errors.</summary>
		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		internal static void Note(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		// ---------------------------------------------------------------- SendMessage

		internal static void Send(GameObject target, string method, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			bool received = false;
			foreach (var g in broadcast ? target.Subtree() : new List<GameObject> { target })
			{
				if (!g.activeInHierarchy || g.isDestroyed) continue;
				foreach (var c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
					var m = MessageMethod(mb.GetType(), method, arg, hasArg);
					if (m == null) continue;
					received = true;
					object[] args = null;
					if (m.GetParameters().Length == 1)
					{
						var p = m.GetParameters()[0].ParameterType;
						args = new[] { hasArg ? arg : (p.IsValueType ? Activator.CreateInstance(p) : null) };
					}
					CallMethod(mb, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static MethodInfo MessageMethod(Type type, string method, object arg, bool hasArg)
		{
			var one = FindMethod(type, method, 1);
			var none = FindMethod(type, method, 0);
			if (one != null && hasArg && (arg == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				return one;
			return none ?? one;
		}

		// ---------------------------------------------------------------- Destroy

		internal static void QueueDestroy(Object obj)
		{
			if (Object.IsNull(obj) || obj.destroyQueued) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		static void FlushDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var obj in batch) DestroyNow(obj);
			}
		}

		/// <summary>OnDisable then OnDestroy (for behaviours that were awake), then the object is gone.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject g)
			{
				var tree = g.Subtree();
				var scripts = tree.SelectMany(n => n.components).OfType<MonoBehaviour>().ToList();
				foreach (var mb in scripts)
					if (mb.enableSent && !mb.isDestroyed) { mb.enableSent = false; CallMessage(mb, "OnDisable"); }
				foreach (var mb in scripts)
					if (mb.awoken && !mb.isDestroyed) CallMessage(mb, "OnDestroy");
				g.transform.Detach();
				foreach (var n in tree)
				{
					foreach (var c in n.components) Gone(c);
					n.isDestroyed = true;
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { QueueDestroy(c); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.enableSent) { mb.enableSent = false; CallMessage(mb, "OnDisable"); }
					if (mb.awoken && !mb.isDestroyed) CallMessage(mb, "OnDestroy");
				}
				if (!(c.go is null)) c.go.components.Remove(c);
				Gone(c);
			}
			else obj.isDestroyed = true;
		}

		static void Gone(Component c)
		{
			c.isDestroyed = true;
			if (c is MonoBehaviour mb)
			{
				Scheduler.StopAll(mb);
				Scheduler.CancelInvokes(mb);
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.go;
			if (!(g is null)) g.keepOnLoad = true;
		}

		// ---------------------------------------------------------------- scenes

		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			loads.Add(new PendingLoad { name = name, additive = additive, op = op, dueFrame = frame + (op == null ? 1 : 2) });
		}

		/// <summary>Loads that are due happen now, in the order asked; async ones show progress a frame before.</summary>
		static void RunLoads()
		{
			foreach (var load in loads.ToArray())
			{
				if (load.dueFrame > frame)
				{
					if (load.op != null) load.op.progress = 0.5f;
					continue;
				}
				loads.Remove(load);
				if (!load.additive)
				{
					foreach (var root in SceneObjects().Where(o => o.transform.parentT is null).ToList())
						if (!root.Subtree().Any(n => n.keepOnLoad)) DestroyNow(root);
					Application.loadedLevelName = load.name;
				}
				SceneLoaded?.Invoke(load.name);
				if (!load.additive)
				{
					if (!levelNames.Contains(load.name)) levelNames.Add(load.name);
					int index = levelNames.IndexOf(load.name);
					foreach (var mb in LiveBehaviours()) CallMessage(mb, "OnLevelWasLoaded", index);
				}
				if (load.op != null)
				{
					load.op.progress = 1f;
					load.op.isDone = true;
				}
			}
		}

		// ---------------------------------------------------------------- Instantiate

		/// <summary>
		/// Copies a GameObject's tree (or a component's object, returning the copied component): names, flags,
		/// local transforms, and every component as a new instance of its type whose fields are copied, with
		/// references into the copied tree pointing at the copies. Then Awake / OnEnable on the copies.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.go;
			if (source is null)
			{
				var copy = original.CloneMembers();
				copy.destroyQueued = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			var root = CopyTree(source, null, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			copy.activeFlag = source.activeFlag;
			copy.transform.CopyLocal(source.transform);
			if (!(parent is null)) copy.transform.AttachRaw(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var child in source.transform.children.ToArray()) CopyTree(child.go, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(flags))
				{
					// A dictionary is not serialized by Unity: the copy keeps the one its own initializer made.
					if (f.GetValue(from) is IDictionary) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		/// <summary>References into the copied tree go to the copies; arrays and lists are copied likewise.</summary>
		static object Remap(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array a:
					var arr = (Array)a.Clone();
					if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
					return arr;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list) copy.Add(Remap(item, map));
					return copy;
				default: return value;
			}
		}

		// ---------------------------------------------------------------- Resources

		static string AssetKey(string path) { return path.Replace('\\', '/').Trim('/'); }

		internal static Object LoadAsset(string path)
		{
			string key = AssetKey(path);
			if (assets.TryGetValue(key, out var asset) && !Object.IsNull(asset)) return asset;
			if (placeholders.TryGetValue(key, out var blank) && !Object.IsNull(blank)) return blank;
			blank = new GameObject(key.Substring(key.LastIndexOf('/') + 1)) { assetRoot = true };
			placeholders[key] = blank;
			return blank;
		}

		internal static Object[] LoadAllAssets(string folder)
		{
			string prefix = AssetKey(folder);
			prefix = prefix.Length == 0 ? "" : prefix + "/";
			return assetOrder.Where(k => k.StartsWith(prefix, StringComparison.Ordinal) && !Object.IsNull(assets[k]))
				.Select(k => assets[k]).ToArray();
		}
	}
}
