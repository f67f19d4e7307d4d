// Stand-in for Unity's MonoBehaviour: lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Waits this many seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine; yield it to wait until it finishes.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal object m_Wait;        // what it yielded last
		internal int m_WaitFrame;      // frame in which it yielded
		internal int m_WaitEof;        // end-of-frame phases run when it yielded
		internal float m_WaitUntil;    // for WaitForSeconds
		internal Coroutine m_Parent;   // coroutine waiting for this one
		internal Coroutine() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started, m_DestroyCalled;

		internal override void SyncState()
		{
			if (m_Destroyed || m_GameObject == null) return;
			LifeMethods life = LifeMethods.For(GetType());
			if (m_GameObject.m_Live && !m_Awoken)
			{
				m_Awoken = true;
				Host.Call(this, life.Awake);
				if (m_Destroyed) return;
			}
			bool want = m_GameObject.m_Live && m_Enabled && m_Awoken;
			if (want && !m_OnEnabled) { m_OnEnabled = true; Host.Call(this, life.OnEnable); }
			else if (!want && m_OnEnabled) { m_OnEnabled = false; Host.Call(this, life.OnDisable); }
			if (!m_GameObject.m_Live) Host.StopCoroutines(this, null, null);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>Starts the IEnumerator method (any visibility) named methodName, with an optional argument; StopCoroutine(methodName) stops it.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = LifeMethods.FindMessage(GetType(), methodName, value);
			if (m == null) { Host.Log("Coroutine '" + methodName + "' couldn't be started! (" + name + ")"); return null; }
			object r = Host.Invoke(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
			return r is IEnumerator e ? Host.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName, null); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, null, null); }

		// ---- invoke (scaled time) ----
		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }

		public static void print(object message) { Host.Log(message == null ? "Null" : message.ToString()); }

		/// <summary>SendMessage target: calls the named method if this script has it; an IEnumerator result runs as a coroutine.</summary>
		internal bool ReceiveMessage(string methodName, object value)
		{
			MethodInfo m = LifeMethods.FindMessage(GetType(), methodName, value);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object arg = value;
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			object r = Host.Invoke(this, m, ps.Length == 0 ? null : new[] { arg });
			if (r is IEnumerator e && m_GameObject.m_Live) Host.StartCoroutine(this, e, methodName);
			return true;
		}
	}

	/// <summary>The lifecycle methods a script type declares (any visibility), found once per type.</summary>
	internal sealed class LifeMethods
	{
		public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
		static readonly Dictionary<Type, LifeMethods> s_Cache = new Dictionary<Type, LifeMethods>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Named = new Dictionary<(Type, string), MethodInfo[]>();

		public static LifeMethods For(Type t)
		{
			if (s_Cache.TryGetValue(t, out LifeMethods l)) return l;
			l = new LifeMethods
			{
				Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
				LateUpdate = Find(t, "LateUpdate"), FixedUpdate = Find(t, "FixedUpdate"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
			};
			return s_Cache[t] = l;
		}
		static MethodInfo Find(Type t, string name)
		{
			foreach (MethodInfo m in Named(t, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		/// <summary>Methods of that name declared by the script's own classes, most derived first.</summary>
		static MethodInfo[] Named(Type type, string name)
		{
			if (s_Named.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
			List<MethodInfo> r = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !r.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						r.Add(m);
			return s_Named[(type, name)] = r.ToArray();
		}
		/// <summary>The method SendMessage/StartCoroutine(string) calls: one taking the value if it fits, else one without parameters.</summary>
		public static MethodInfo FindMessage(Type t, string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Named(t, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsByRef : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return value != null ? one ?? none : none ?? one;
		}
	}
}
