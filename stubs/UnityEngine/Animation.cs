// Stand-in for UnityEngine's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent,
// WrapMode): nothing moves; the named states are kept and play in simulated time (Time.time). A state is
// made on first use of its name with an empty clip (length 0). A state that does not loop stops once its
// length (over |speed|) has passed. Clip events are kept, not sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class AnimationEvent
	{
		public string stringParameter = "";
		public string functionName = "";
		public float time;
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length { get; }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public class AnimationState
	{
		internal bool playing;
		internal float lastTime;	// Time.time up to which time has been advanced
		float m_Time;

		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode = WrapMode.Default;
		public float speed = 1f;
		public float length { get { return clip.length; } }
		public float time { set { m_Time = value; } }

		internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		internal void Start(float now)
		{
			if (!playing)
			{
				if (speed >= 0f && m_Time >= length) m_Time = 0f;
				if (speed < 0f && m_Time <= 0f) m_Time = length;
			}
			playing = true;
			lastTime = now;
		}

		// Advances to now; returns the moment it ended, or -1 while it still plays.
		internal float Advance(float now)
		{
			float dt = now - lastTime;
			if (dt <= 0f) return -1f;
			float left = speed > 0f ? length - m_Time : speed < 0f ? m_Time : float.PositiveInfinity;
			float span = Math.Abs(speed) > 0f ? left / Math.Abs(speed) : float.PositiveInfinity;
			if (!Loops && span <= dt)
			{
				float end = lastTime + Math.Max(span, 0f);
				playing = false;
				m_Time = 0f;
				lastTime = now;
				return end;
			}
			m_Time += speed * dt;
			lastTime = now;
			return -1f;
		}
	}

	public class Animation : Behaviour
	{
		sealed class StateSet
		{
			public Animation owner;
			public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			public readonly List<string> queue = new List<string>();
		}

		StateSet m_Set;

		// A copied component (Instantiate) gets states of its own, with the clips, wrap modes and speeds.
		StateSet Set
		{
			get
			{
				if (m_Set == null || !ReferenceEquals(m_Set.owner, this))
				{
					StateSet copy = new StateSet { owner = this };
					if (m_Set != null)
						foreach (KeyValuePair<string, AnimationState> kv in m_Set.states)
							copy.states[kv.Key] = new AnimationState(kv.Value.clip) { wrapMode = kv.Value.wrapMode, speed = kv.Value.speed };
					m_Set = copy;
				}
				return m_Set;
			}
		}

		Dictionary<string, AnimationState> States { get { return Set.states; } }
		List<string> m_Queue { get { return Set.queue; } }

		AnimationState State(string name)
		{
			AnimationState s;
			if (!States.TryGetValue(name, out s))
				States[name] = s = new AnimationState(new AnimationClip { name = name });
			return s;
		}

		// Brings every state up to the current simulated time; queued states start when the others end.
		void Sync()
		{
			float now = Time.time;
			while (true)
			{
				float lastEnd = -1f;
				bool any = false;
				foreach (AnimationState s in States.Values)
				{
					if (!s.playing) continue;
					float end = s.Advance(now);
					if (end >= 0f) lastEnd = Math.Max(lastEnd, end);
					else any = true;
				}
				if (any || m_Queue.Count == 0) return;
				AnimationState next = State(m_Queue[0]);
				m_Queue.RemoveAt(0);
				next.Start(lastEnd >= 0f ? lastEnd : now);
			}
		}

		public AnimationState this[string name] { get { Sync(); return State(name); } }

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool isPlaying
		{
			get
			{
				Sync();
				foreach (AnimationState s in States.Values) if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { Sync(); return State(name).playing; }

		public bool Play(string animation)
		{
			Sync();
			AnimationState target = State(animation);
			foreach (AnimationState s in States.Values) if (s != target) s.playing = false;
			m_Queue.Clear();
			target.Start(Time.time);
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public AnimationState CrossFadeQueued(string animation)
		{
			Sync();
			AnimationState s = State(animation);
			bool busy = false;
			foreach (AnimationState o in States.Values) if (o.playing) busy = true;
			if (busy) m_Queue.Add(animation);
			else s.Start(Time.time);
			return s;
		}

		public void Rewind(string name) { Sync(); State(name).time = 0f; }
	}
}
