// Stand-in for Unity's Object: names, ids, "destroyed equals null", Instantiate (deep copy with remapped references), Destroy at end of frame, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && m_Destroyed; }
		public override int GetHashCode() { return m_Id; }

		static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }
		/// <summary>As in Unity: a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		// ---- Destroy ----
		/// <summary>Destroys at the end of the current frame (or t seconds of game time later).</summary>
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.QueueDestroy(obj, t); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}
		/// <summary>
		/// Only components of live objects are searched, so asking for GameObject gives an empty
		/// array here, while Unity returns the matching GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject go in Host.LiveObjects())
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) r.Add(c);
			return r.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Instantiate(original, null, false, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// A non-GameObject copy is a shallow member copy here, so reference fields stay
				// shared; Unity copies such objects through their serialized fields.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Id = ++s_NextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CloneTree(srcGo, map, made, pairs);
			foreach (Component[] p in pairs)
				foreach (FieldInfo f in CopyableFields(p[1].GetType()))
					f.SetValue(p[1], CopyValue(f.GetValue(p[0]), f.GetValue(p[1]), map));
			root.name = srcGo.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null)
			{
				if (worldSpace) { Vector3 p = srcGo.transform.position; Quaternion q = srcGo.transform.rotation; t.SetParentRaw(parent); t.position = p; t.rotation = q; }
				else t.SetParentRaw(parent);
			}
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			foreach (GameObject g in made) Host.Register(g);
			Host.RefreshActive(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			made.Add(go);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.m_Components.Add(nc);
				map[c] = nc;
				pairs.Add(new[] { c, nc });
			}
			foreach (Transform child in st.m_Children.ToArray())
			{
				GameObject cg = CloneTree(child.gameObject, map, made, pairs);
				cg.transform.SetParentRaw(t);
			}
			return go;
		}

		static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] CopyableFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			List<FieldInfo> list = new List<FieldInfo>();
			// Every instance field of the script's own classes is collected, private and
			// non-serialized ones included; Unity's Instantiate copies only serialized fields.
			for (Type t = type; t != null && !s_EngineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		// Engine objects of the copied hierarchy are replaced by their copies; arrays, lists and the game's
		// own [Serializable] classes are copied; other references are shared, except that a collection or
		// helper the new instance's own initializer made (e.g. a Dictionary) is kept.
		static object CopyValue(object v, object fresh, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), null, map), i);
				map[v] = na;
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, null, map));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.Assembly != typeof(object).Assembly && t.Namespace == null)
			{
				object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				map[v] = c;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, CopyValue(f.GetValue(v), null, map));
				return c;
			}
			return fresh ?? v;
		}
	}
}
