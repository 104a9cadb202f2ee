// Stand-in for the Unity engine: Animation, its states and clips. Nothing moves; a playing state's
// time runs on, and an event sends its function name to the object when the time passes it. A
// state asked for by a name with no clip is made blank (no length) on first use.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once, Loop }

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Loop;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time;
		internal AnimationClip clip = new AnimationClip();
		internal bool playing;
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName) => this[newName].clip = clip;

		public void Play(string name)
		{
			foreach (AnimationState s in states.Values) if (s.name != name) { s.playing = false; s.time = 0; }
			this[name].playing = true;
		}
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void Rewind(string name) => this[name].time = 0;

		internal void Step(float dt)
		{
			foreach (AnimationState s in new List<AnimationState>(states.Values))
			{
				if (!s.playing || dt == 0) continue;
				float from = s.time;
				s.time += dt * s.speed;
				if (s.clip.length <= 0) { if (s.clip.wrapMode == WrapMode.Once) s.playing = false; continue; }
				Fire(s, from, s.time);
				if (s.time >= s.clip.length)
				{
					if (s.clip.wrapMode == WrapMode.Loop) { s.time -= s.clip.length; Fire(s, -1, s.time); }
					else { s.playing = false; s.time = 0; }
				}
				else if (s.time < 0 && s.clip.wrapMode == WrapMode.Loop) s.time += s.clip.length;
			}
		}

		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if (s.playing && e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, null);
		}
	}
}
