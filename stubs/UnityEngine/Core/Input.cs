// Stand-in for Unity's Input: keys and touches, fed by Host.PressKey / Swipe one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}

	public static class Input
	{
		sealed class Gesture { public Vector2 from, to; public float seconds, elapsed; public int frames; }

		static readonly List<KeyCode> s_QueuedKeys = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly Queue<Gesture> s_Touches = new Queue<Gesture>();
		static Touch[] s_Current = new Touch[0];
		static Vector2 s_LastTouch;
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		public static int touchCount { get { return s_Current.Length; } }
		public static Touch GetTouch(int index) { return s_Current[index]; }

		internal static void QueueKey(KeyCode key) { s_QueuedKeys.Add(key); }
		internal static void QueueTouch(Vector2 from, Vector2 to, float seconds) { s_Touches.Enqueue(new Gesture { from = from, to = to, seconds = seconds }); }

		/// <summary>Called by Host.Step at the start of each frame.</summary>
		internal static void BeginFrame()
		{
			s_Up.Clear();
			s_Up.UnionWith(s_Held);
			// A queued key is held for only the one frame it is pressed and is reported up on the
			// next. Unity keeps a key held for as long as it is physically down.
			s_Down.Clear(); s_Held.Clear();
			foreach (KeyCode k in s_QueuedKeys) { s_Down.Add(k); s_Held.Add(k); s_Up.Remove(k); }
			s_QueuedKeys.Clear();

			s_Current = new Touch[0];
			// Only the gesture at the head of the queue plays, so there is never more than one
			// touch at a time, unlike Unity's multi-touch input.
			if (s_Touches.Count > 0)
			{
				Gesture g = s_Touches.Peek();
				Touch t = new Touch();
				if (g.frames == 0) { t.phase = TouchPhase.Began; t.position = g.from; }
				else
				{
					g.elapsed += Time.unscaledDeltaTime;
					bool end = g.elapsed >= g.seconds - 1e-5f || g.seconds <= 0;
					t.position = end ? g.to : Vector2.Lerp(g.from, g.to, g.elapsed / g.seconds);
					t.phase = end ? TouchPhase.Ended : t.position == s_LastTouch ? TouchPhase.Stationary : TouchPhase.Moved;
					if (end) s_Touches.Dequeue();
				}
				s_LastTouch = t.position;
				g.frames++;
				s_Current = new[] { t };
			}
		}
		internal static void Reset()
		{
			s_QueuedKeys.Clear(); s_Down.Clear(); s_Held.Clear(); s_Up.Clear();
			s_Touches.Clear();
			s_Current = new Touch[0];
		}
	}
}
