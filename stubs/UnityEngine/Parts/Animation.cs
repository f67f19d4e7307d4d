// Stand-in for Unity's Animator and legacy Animation: no animation runs, they record triggers, bools, floats, ints and played states.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		/// Triggers set, in order (SetTrigger); nothing consumes them here.
		public List<string> triggers = new List<string>();
		/// State names passed to Play, in order.
		public List<string> played = new List<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, int> ints = new Dictionary<string, int>();

		public string lastTrigger { get { return triggers.Count > 0 ? triggers[triggers.Count - 1] : null; } }
		public string lastPlayed { get { return played.Count > 0 ? played[played.Count - 1] : null; } }

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
		public void Play(string stateName) { played.Add(stateName); }
		public void Play(string stateName, int layer) { played.Add(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		/// State names started by Play/CrossFade, in order.
		public List<string> played = new List<string>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current;

		public string lastPlayed { get { return played.Count > 0 ? played[played.Count - 1] : null; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) { s = new AnimationState { name = name }; states[name] = s; }
				return s;
			}
		}

		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }

		public bool isPlaying { get { return current != null; } }
		public bool IsPlaying(string name) { return current == name; }

		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(string name)
		{
			if (current != null) this[current].enabled = false;
			AnimationState s = this[name];
			s.time = 0f; s.enabled = true; s.weight = 1f;
			current = name;
			played.Add(name);
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { if (current != null) this[current].enabled = false; current = null; }
		public void Stop(string name) { if (current == name) Stop(); }
	}
}
