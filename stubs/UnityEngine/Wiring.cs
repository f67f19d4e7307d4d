// Stand-in for a scene's saved references: fills what the Unity editor would have wired.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's part of building a scene: every public (or [SerializeField]) field of a component
	/// that names an engine object and is still empty gets a blank object of that type, as a scene
	/// file would hand it in. Fields of the game's own types are left for the scene builder.
	/// A blank GameObject carries an Animator, as the game's UI panels do.
	/// </summary>
	public static class Wiring
	{
		public static T Fill<T> (T component) where T : Component
		{
			for (Type type = component.GetType (); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsPublic && field.GetCustomAttribute<SerializeField> () == null)
						continue;
					if (field.GetValue (component) == null && Blank (field.FieldType, field.Name) is object blank)
						field.SetValue (component, blank);
				}
			}
			return component;
		}

		static object Blank (Type type, string name)
		{
			if (type.IsArray)
				return Array.CreateInstance (type.GetElementType (), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(System.Collections.Generic.List<>))
				return Activator.CreateInstance (type);
			if (type.Assembly != typeof(Object).Assembly)
				return null;
			if (type == typeof(GameObject)) {
				GameObject go = new GameObject (name);
				go.AddComponent<Animator> ();
				return go;
			}
			if (type == typeof(Transform))
				return new GameObject (name).transform;
			if (typeof(Component).IsAssignableFrom (type) && !type.IsAbstract)
				return new GameObject (name).AddComponent (type);
			if (typeof(Object).IsAssignableFrom (type) && !type.IsAbstract && type.GetConstructor (Type.EmptyTypes) != null) {
				Object asset = (Object)Activator.CreateInstance (type);
				asset.name = name;
				return asset;
			}
			return null;
		}
	}
}
