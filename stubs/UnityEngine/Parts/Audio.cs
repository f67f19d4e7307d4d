// Stand-in for Unity's audio: AudioClip (a named sound), AudioSource (records what plays), AudioListener (global volume/pause).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public float time;
		bool _playing, _paused;
		/// Every clip started on this source, in order: Play() adds `clip`, PlayOneShot adds its argument.
		public List<AudioClip> played = new List<AudioClip>();
		/// The last clip started (by Play or PlayOneShot).
		public AudioClip lastPlayed { get { return played.Count > 0 ? played[played.Count - 1] : null; } }

		public bool isPlaying { get { return _playing && !_paused; } }

		public void Play()
		{
			if (_paused && clip != null) { _paused = false; return; }
			time = 0f;
			_paused = false;
			_playing = clip != null;
			if (clip != null) played.Add(clip);
		}
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot == null) return;
			played.Add(shot);
			_playing = true;
		}
		public void Stop() { _playing = false; _paused = false; time = 0f; }
		public void Pause() { if (_playing) _paused = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
