// Stand-in for the Unity player loop: the entry the example and tests drive (scenes, frames, input, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_ToDestroy = new List<KeyValuePair<Object, float>>();
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;
		static int s_EofCount;
		static string s_PersistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData");

		sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float due, rate; public int frame; public bool cancelled; }

		// ---- contract members ----
		/// <summary>Backs Application.persistentDataPath; setting it reloads PlayerPrefs from the file there.</summary>
		public static string PersistentDataPath { get { return s_PersistentDataPath; } set { s_PersistentDataPath = value; PlayerPrefs.Load(); } }
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage Language { get; set; } = SystemLanguage.English;
		public static string AndroidDeviceId { get; set; } = "android-device-0001";
		public static List<string> OpenedUrls { get; } = new List<string>();
		/// <summary>Exceptions thrown by game code inside the loop (Unity logs them and goes on).</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}
		/// <summary>Loads a scene now: destroys objects not kept by DontDestroyOnLoad, runs the builder, sets loadedLevelName.</summary>
		public static void LoadScene(string name) { s_PendingScene = null; s_PendingOp = null; SwitchScene(name); }

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Coroutines.Clear(); s_Invokes.Clear(); s_ToDestroy.Clear();
			s_Scenes.Clear();
			s_PendingScene = null; s_PendingOp = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			// Unity seeds its random generator differently at each start, while this stub seeds it
			// with a fixed 0 on every reset, so reruns repeat the same numbers.
			Random.InitState(0);
			OpenedUrls.Clear(); Errors.Clear(); s_Reported.Clear();
			Application.s_LoadedLevelName = "";
			Application.targetFrameRate = -1;
			Platform = RuntimePlatform.Android;
			Language = SystemLanguage.English;
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			PartsSettings.Reset();
			PlayerPrefs.Load();
		}

		/// <summary>One frame: clocks, Start of new scripts, FixedUpdate, Update, invokes, coroutines, LateUpdate, end of frame (destroys, scene switch).</summary>
		public static void Step(float dt = 1f / 60f)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			List<MonoBehaviour> mbs = Behaviours();
			foreach (MonoBehaviour mb in mbs)
				if (!mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					MethodInfo start = LifeMethods.For(mb.GetType()).Start;
					object r = Call(mb, start);
					if (r is IEnumerator e && !mb.m_Destroyed && mb.m_GameObject.m_Live) StartCoroutine(mb, e, "Start");
				}
			// FixedUpdate runs exactly once per Step here, whatever dt is. In Unity it runs zero
			// or more times per frame, depending on how much time has passed against the fixed
			// timestep.
			foreach (MonoBehaviour mb in mbs) if (Runs(mb)) Call(mb, LifeMethods.For(mb.GetType()).FixedUpdate);
			foreach (MonoBehaviour mb in mbs) if (Runs(mb)) Call(mb, LifeMethods.For(mb.GetType()).Update);
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours()) if (Runs(mb)) Call(mb, LifeMethods.For(mb.GetType()).LateUpdate);
			EndOfFrame();
		}
		static bool Runs(MonoBehaviour mb) { return mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed; }

		/// <summary>Steps for `seconds` of unscaled time.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < n; i++) Step(dt);
		}
		/// <summary>Steps until cond() holds (checked before each step) or maxSeconds of unscaled time passed; returns cond().</summary>
		public static bool RunUntil(Func<bool> cond, float maxSeconds = 10f, float dt = 1f / 60f)
		{
			for (float t = 0; t < maxSeconds - 1e-5f; t += dt)
			{
				if (cond()) return true;
				Step(dt);
			}
			return cond();
		}

		public static void PressKey(KeyCode key) { Input.QueueKey(key); }
		public static void Swipe(Vector2 from, Vector2 to, float seconds = 0.1f) { Input.QueueTouch(from, to, seconds); }

		/// <summary>A prefab asset: never active, gets no Awake/Update, is not found by Find; Instantiate copies of it are normal objects. Children parented under it become part of it.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_Asset = true;
			Register(go);
			return go;
		}

		// ---- registry and activity ----
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && go.activeInHierarchy) yield return go;
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects)
				if (go.m_Live && !go.m_Destroyed)
					foreach (Component c in go.m_Components) if (c is MonoBehaviour mb && !mb.m_Destroyed) r.Add(mb);
			return r;
		}
		/// <summary>Brings Awake/OnEnable/OnDisable up to date for go and everything below it.</summary>
		internal static void RefreshActive(GameObject root)
		{
			foreach (Transform t in root.transform.Walk())
			{
				GameObject g = t.gameObject;
				bool now = !g.m_Destroyed && g.activeInHierarchy;
				if (now == g.m_Live) continue;
				g.m_Live = now;
				foreach (Component c in g.m_Components.ToArray()) c.SyncState();
			}
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float t) { s_ToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0, t))); }
		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				go.m_Live = false;
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				go.transform.SetParentRaw(null);
				s_Objects.Remove(go);
			}
			else if (obj is Transform) Log("Destroying the transform component is not allowed.");
			else if (obj is Component comp)
			{
				DestroyComponent(comp);
				comp.m_GameObject?.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, LifeMethods.For(mb.GetType()).OnDisable); }
				StopCoroutines(mb, null, null);
				CancelInvoke(mb, null);
				if (mb.m_Awoken && !mb.m_DestroyCalled) { mb.m_DestroyCalled = true; Call(mb, LifeMethods.For(mb.GetType()).OnDestroy); }
			}
			c.m_Destroyed = true;
		}
		static void EndOfFrame()
		{
			s_EofCount++;
			RunCoroutines(true);
			for (int i = 0; i < s_ToDestroy.Count; i++)
				if (s_ToDestroy[i].Value <= Time.time + 1e-5f) { Object o = s_ToDestroy[i].Key; s_ToDestroy.RemoveAt(i--); DestroyNow(o); }
			if (s_PendingScene != null)
			{
				if (s_PendingOp != null && s_PendingOp.m_Progress < 0.9f) { s_PendingOp.m_Progress = 0.9f; return; }
				string name = s_PendingScene; AsyncOperation op = s_PendingOp;
				s_PendingScene = null; s_PendingOp = null;
				SwitchScene(name);
				if (op != null) { op.m_Progress = 1f; op.m_Done = true; }
			}
		}

		// ---- scenes ----
		internal static void RequestScene(string name, AsyncOperation op) { s_PendingScene = name; s_PendingOp = op; }
		static void SwitchScene(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Asset) DestroyNow(go);
			s_ToDestroy.RemoveAll(kv => kv.Key.m_Destroyed);
			Application.s_LoadedLevelName = name;
			if (s_Scenes.TryGetValue(name, out Action build)) build?.Invoke();
			else Log("Scene '" + name + "' has no builder registered; switched to an empty scene.");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_Live)
			{
				Log("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine, m_MethodName = name };
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Error(e, co.m_Owner, co.m_MethodName ?? "coroutine"); more = false; }
			if (co.m_Done) return;
			if (!more) { Finish(co); return; }
			object y = co.m_Routine.Current;
			co.m_WaitFrame = Time.frameCount;
			co.m_WaitEof = s_EofCount;
			if (y is IEnumerator inner) y = StartCoroutine(co.m_Owner, inner, null);
			if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
			if (y is Coroutine c) { if (c.m_Done) y = null; else c.m_Parent = co; }
			co.m_Wait = y;
		}
		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			Coroutine p = co.m_Parent;
			if (p != null && !p.m_Done && p.m_Wait == co && p.m_WaitFrame < Time.frameCount && Alive(p)) Advance(p);
		}
		static bool Alive(Coroutine co) { return !co.m_Owner.m_Destroyed && co.m_Owner.m_GameObject.m_Live; }
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (!Alive(co)) { co.m_Done = true; continue; }
				object y = co.m_Wait;
				bool ready;
				if (y is WaitForEndOfFrame) ready = endOfFrame && s_EofCount > co.m_WaitEof;
				else if (endOfFrame) ready = false;
				else if (y is WaitForSeconds) ready = Time.frameCount > co.m_WaitFrame && Time.time >= co.m_WaitUntil - 1e-5f;
				else if (y is Coroutine c) ready = c.m_Done && Time.frameCount > co.m_WaitFrame;
				else if (y is AsyncOperation op) ready = op.isDone && Time.frameCount > co.m_WaitFrame;
				else if (y is WWW www) ready = www.isDone && Time.frameCount > co.m_WaitFrame;
				else ready = Time.frameCount > co.m_WaitFrame;
				if (ready) Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == (object)mb && (name == null || co.m_MethodName == name) && (routine == null || co.m_Routine == routine)) co.m_Done = true;
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_Invokes.Add(new InvokeEntry { mb = mb, name = name, due = Time.time + Math.Max(0, time), rate = rate, frame = Time.frameCount });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in s_Invokes) if (e.mb == (object)mb && (name == null || e.name == name)) e.cancelled = true;
			s_Invokes.RemoveAll(e => e.cancelled);
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.mb.m_Destroyed) { e.cancelled = true; continue; }
				if (e.due > Time.time + 1e-5f || e.frame == Time.frameCount) continue;
				if (e.rate > 0) e.due += e.rate; else e.cancelled = true;
				MethodInfo m = LifeMethods.FindMessage(e.mb.GetType(), e.name, null);
				if (m == null || m.GetParameters().Length != 0) { Log("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called."); e.cancelled = true; continue; }
				Invoke(e.mb, m, null);
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// ---- calling game code ----
		internal static object Call(MonoBehaviour mb, MethodInfo m) { return m == null ? null : Invoke(mb, m, null); }
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Error(e, target as Object, m.Name); return null; }
		}
		static readonly HashSet<string> s_Reported = new HashSet<string>();
		static void Error(Exception e, Object where, string method)
		{
			Errors.Add(e);
			string at = ((object)where != null ? where.GetType().Name + "." : "") + method;
			// printed once per place and message, so a failing Update does not flood the output
			if (s_Reported.Add(at + e.GetType() + e.Message)) Console.Error.WriteLine("Exception in " + at + ": " + e);
		}
		/// <summary>Engine messages and print(); written to the console when UNITY_LOG is set (as Debug does).</summary>
		internal static void Log(string line)
		{
			// Unity's Debug.Log and print always write to the player log. This stub writes them
			// only when the UNITY_LOG environment variable is set to a non-empty value, and
			// otherwise drops them.
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"))) Console.WriteLine(line);
		}
	}
}
