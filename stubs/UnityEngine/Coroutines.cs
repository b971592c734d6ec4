// Stand-in for Unity 4's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, Coroutine, AsyncOperation) and, internally, the scheduler that steps coroutines and
// Invoke timers once per frame for EngineHost. Time is simulated (Time.time); nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>No physics step here: it resumes on the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;     // set when started by name (StopCoroutine(string))
		internal bool finished, stopped;
		internal Coroutine waiter;      // a coroutine waiting for this one to finish
		// what the coroutine waits for before its next step
		internal int resumeFrame;
		internal double resumeTime;
		internal bool atEndOfFrame;
		internal object waitOn;

		internal Coroutine() { }
	}

	/// <summary>A scene load in progress: EngineHost completes it in a later frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	internal static class Scheduler
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.go.activeInHierarchy || owner.go.IsAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Stops the owner's coroutines started by that name, or all of them when name is null.</summary>
		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (var co in running)
				if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName))
					co.stopped = true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			Stop(owner, null);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.now + time });
		}

		internal static void CancelInvokes(MonoBehaviour target)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target));
		}

		static void Step(Coroutine co)
		{
			if (co.finished || co.stopped) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { EngineHost.Report(e); more = false; }
			if (co.stopped) return;
			if (!more)
			{
				co.finished = true;
				var parent = co.waiter;
				if (parent != null && ReferenceEquals(parent.waitOn, co)) Step(parent);
				return;
			}
			Wait(co, co.routine.Current);
		}

		static void Wait(Coroutine co, object yielded)
		{
			co.waitOn = null;
			co.atEndOfFrame = false;
			co.resumeTime = double.MinValue;
			co.resumeFrame = EngineHost.frame + 1;
			switch (yielded)
			{
				case WaitForSeconds w:
					co.resumeTime = Time.now + w.seconds;
					break;
				case WaitForEndOfFrame _:
					co.atEndOfFrame = true;
					if (EngineHost.inFrame && !EngineHost.atEndOfFrame) co.resumeFrame = EngineHost.frame;
					break;
				case Coroutine inner:
					co.waitOn = inner;
					inner.waiter = co;
					break;
				case IEnumerator nested:
					var child = Start(co.owner, nested, null);
					co.waitOn = child;
					if (child != null) child.waiter = co;
					break;
				case null:
					break;
				default:
					// AsyncOperation, or anything with an isDone flag (e.g. WWW); other values mean "next frame"
					if (yielded is AsyncOperation || IsDoneProperty(yielded.GetType()) != null) co.waitOn = yielded;
					break;
			}
		}

		static PropertyInfo IsDoneProperty(Type t)
		{
			var p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
			return p != null && p.PropertyType == typeof(bool) ? p : null;
		}

		static bool Ready(Coroutine co)
		{
			if (EngineHost.frame < co.resumeFrame) return false;
			if (Time.now + 1e-5 < co.resumeTime) return false;
			switch (co.waitOn)
			{
				case null: return true;
				case Coroutine inner: return inner.finished;
				case AsyncOperation op: return op.isDone;
				default: return (bool)IsDoneProperty(co.waitOn.GetType()).GetValue(co.waitOn);
			}
		}

		/// <summary>Resumes the coroutines that are due: the main pass after Update, or the end-of-frame pass.</summary>
		internal static void RunPass(bool endOfFrame)
		{
			foreach (var co in running.ToArray())
			{
				if (co.finished || co.stopped) continue;
				if (co.owner.isDestroyed) { co.stopped = true; continue; }
				if (co.atEndOfFrame == endOfFrame && Ready(co)) Step(co);
			}
			running.RemoveAll(c => c.finished || c.stopped);
		}

		internal static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.target.isDestroyed) { invokes.Remove(inv); continue; }
				if (Time.now + 1e-5 < inv.due) continue;
				invokes.Remove(inv);
				var m = EngineHost.FindMethod(inv.target.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else EngineHost.CallMethod(inv.target, m, null);
			}
		}
	}
}
