// Stand-in for Unity's Animator and legacy Animation: no animation runs, they record triggers, bools and played states.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// Triggers set, in order (SetTrigger); nothing consumes them here.
		public List<string> triggers = new List<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public string lastTrigger { get { return triggers.Count > 0 ? triggers[triggers.Count - 1] : null; } }

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void Play(string stateName) { }
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		/// State names started by Play/CrossFade, in order.
		public List<string> played = new List<string>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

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
		public bool Play(string name)
		{
			AnimationState s = this[name];
			s.time = 0f;
			played.Add(name);
			return true;
		}
	}
}
