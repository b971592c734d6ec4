// Stand-in for iTween, the tween library. A call adds an iTween component to the target GameObject;
// its Update moves, scales, rotates or shakes the target over the frames (Time.deltaTime, or real
// time when Defaults.useRealTime was on when the tween was made), then sets the final value, calls
// "oncomplete" on "oncompletetarget" (default: the target) by SendMessage with "oncompleteparams",
// and destroys itself. Hash keys are read case-blind ("easeType" = "easetype"); unknown keys are ignored.
// Defaults: time 1 s, delay 0, ease easeOutExpo, world space. A tween that starts (after its delay)
// stops a running tween of the same kind on the same object (its oncomplete is not called). RotateTo
// turns each Euler angle straight from its current value to the target (z -720 from 0 is two turns);
// RotateBy/RotateAdd turn in the object's own axes; shakes ignore the ease and decay linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutCubic, easeInQuart, easeInQuint, easeOutQuint, easeInExpo, easeOutExpo, easeInOutExpo,
		easeOutCirc, easeInOutCirc, linear, easeOutBounce, easeOutBack, easeInOutBack
	}

	public static class Defaults
	{
		public static bool useRealTime;
	}

	enum Kind { Move, Scale, Rotate, RotateAdd, ShakePosition, ShakeRotation }

	Kind kind;
	Hashtable args;
	float duration, delay, waited, elapsed, lastRealTime;
	EaseType ease;
	bool isLocal, realTime, started, paused, done;
	Vector3 from, to;
	Quaternion fromRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	/// <summary>"amount" counts full turns: (0,0,1) is 360 degrees about z, in the object's own axes.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd).to *= 360f; }
	/// <summary>Adds amount degrees (Euler) in the object's own axes.</summary>
	public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.RotateAdd); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }

	/// <summary>Holds every tween on target (delays too) until Resume.</summary>
	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.paused = false;
	}

	static iTween Launch(GameObject target, Hashtable raw, Kind kind)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry entry in raw)
			args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween.realTime = Defaults.useRealTime;
		tween.lastRealTime = Time.realtimeSinceStartup;
		tween.ease = EaseType.easeOutExpo;
		object ease = args["easetype"];
		if (ease is EaseType)
			tween.ease = (EaseType)ease;
		else if (ease is string)
		{
			EaseType parsed;
			if (Enum.TryParse((string)ease, true, out parsed))
				tween.ease = parsed;
		}
		// Additive and shake amounts are known now; absolute targets are read when the tween starts.
		if (kind == Kind.RotateAdd || kind == Kind.ShakePosition || kind == Kind.ShakeRotation)
			tween.to = Axes(args, args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero);
		return tween;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}

	/// <summary>Overrides the components of v that the hash gives as "x", "y", "z".</summary>
	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float step = realTime ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if (done || paused)
			return;

		if (!started)
		{
			waited += step;
			if (waited < delay - 0.0001f)
				return;
			step = waited - delay;
			Begin();
		}

		elapsed += step;
		if (elapsed >= duration - 0.0001f)
		{
			Complete();
			return;
		}
		float t = elapsed / duration;
		float e = Ease(ease, t);
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				SetPosition(tr, from + (to - from) * e);
				break;
			case Kind.Scale:
				tr.localScale = from + (to - from) * e;
				break;
			case Kind.Rotate:
				SetEuler(tr, from + (to - from) * e);
				break;
			case Kind.RotateAdd:
				tr.localRotation = fromRotation * Quaternion.Euler(to * e);
				break;
			case Kind.ShakePosition:
				SetPosition(tr, from + Shake(1f - t));
				break;
			case Kind.ShakeRotation:
				SetRotation(tr, fromRotation * Quaternion.Euler(Shake(1f - t)));
				break;
		}
	}

	void Begin()
	{
		started = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.started && !other.done && other.kind == kind)
			{
				other.done = true;
				Destroy(other);
			}
		}

		CallBack("onstart");

		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move:
				from = isLocal ? tr.localPosition : tr.position;
				to = Axes(args, args["position"] is Vector3 ? (Vector3)args["position"] : from);
				break;
			case Kind.Scale:
				from = tr.localScale;
				to = Axes(args, args["scale"] is Vector3 ? (Vector3)args["scale"] : from);
				break;
			case Kind.Rotate:
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = Axes(args, args["rotation"] is Vector3 ? (Vector3)args["rotation"] : from);
				break;
			case Kind.RotateAdd:
				fromRotation = tr.localRotation;
				break;
			case Kind.ShakePosition:
				from = isLocal ? tr.localPosition : tr.position;
				break;
			case Kind.ShakeRotation:
				fromRotation = isLocal ? tr.localRotation : tr.rotation;
				break;
		}
	}

	void Complete()
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move: SetPosition(tr, to); break;
			case Kind.Scale: tr.localScale = to; break;
			case Kind.Rotate: SetEuler(tr, to); break;
			case Kind.RotateAdd: tr.localRotation = fromRotation * Quaternion.Euler(to); break;
			case Kind.ShakePosition: SetPosition(tr, from); break;
			case Kind.ShakeRotation: SetRotation(tr, fromRotation); break;
		}
		done = true;
		Destroy(this);
		CallBack("oncomplete");
	}

	/// <summary>Calls args[name] on args[name + "target"] (default this object) with args[name + "params"] if given.</summary>
	void CallBack(string name)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = args[name + "target"] as GameObject;
		if (args[name + "target"] == null)
			target = gameObject;
		if (target == null)
			return;
		if (args.ContainsKey(name + "params"))
			target.SendMessage(method, args[name + "params"], SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A random offset within +-amount on each axis, scaled by strength (1 at the start, 0 at the end).</summary>
	Vector3 Shake(float strength)
	{
		return new Vector3((UnityEngine.Random.value * 2f - 1f) * to.x,
			(UnityEngine.Random.value * 2f - 1f) * to.y,
			(UnityEngine.Random.value * 2f - 1f) * to.z) * strength;
	}

	void SetPosition(Transform tr, Vector3 v)
	{
		if (isLocal) tr.localPosition = v; else tr.position = v;
	}

	void SetRotation(Transform tr, Quaternion q)
	{
		if (isLocal) tr.localRotation = q; else tr.rotation = q;
	}

	void SetEuler(Transform tr, Vector3 euler)
	{
		if (isLocal) tr.localEulerAngles = euler; else tr.rotation = Quaternion.Euler(euler);
	}

	/// <summary>Eased progress for t in [0,1]: 0 at t = 0 and 1 at t = 1 (the back eases overshoot between).</summary>
	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: t -= 1f; return t * t * t * t * t + 1f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return t < 0.5f ? 0.5f * (float)Math.Pow(2, 10 * (2 * t - 1f))
					: 0.5f * (2f - (float)Math.Pow(2, -10 * (2 * t - 1f)));
			case EaseType.easeOutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
			case EaseType.easeInOutCirc:
				t *= 2f;
				if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
				t -= 2f;
				return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutBack:
			{
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			}
			case EaseType.easeInOutBack:
			{
				const float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
			default: return t;
		}
	}
}
