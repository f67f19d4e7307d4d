// Stand-in for Unity's GameObject: name, tag, layer, active state, components, SendMessage, static Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Live;          // Awake/OnEnable state was last brought up to date for "active in hierarchy"
		internal bool m_DontDestroy;   // kept across scene loads (set on the root)
		internal bool m_Asset;         // a prefab made by Host.NewPrefab: never active, no lifecycle, not found
		/// <summary>
		/// Any string can be stored as the tag here, while Unity throws a UnityException when a tag
		/// is set that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here, while Unity logs an error and refuses a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (register) { Host.Register(this); m_Live = activeInHierarchy; }
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		internal bool IsAsset { get { return m_Transform.root.gameObject.m_Asset; } }
		/// <summary>Active itself and all its parents (prefab assets never are).</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return false;
				return !IsAsset;
			}
		}
		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Host.RefreshActive(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_Live) c.SyncState();
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) r.Add(t); return r.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (Transform t in m_Transform.Walk())
				if (includeInactive || t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			foreach (Transform t in m_Transform.Walk())
				if (includeInactive || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents<T>());
			return r.ToArray();
		}

		// Unity 4 shortcuts
		public Collider collider { get { return GetComponent<Collider>(); } }

		// ---- messages ----
		/// <summary>Calls the method (public or private) named methodName on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.ReceiveMessage(methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Host.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// ---- static finding (active objects only) ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Host.LiveObjects())
				{
					if (go.name != parts[0] || (rooted && go.transform.m_Parent != null)) continue;
					Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Host.LiveObjects()) if (go.name == name) return go;
			return null;
		}
	}
}
