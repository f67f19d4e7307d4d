// Stand-in for Unity's Debug (printed only when UNITY_LOG is set), MissingReferenceException, AndroidJavaClass (answers the device id from Host.AndroidDeviceId) and the editor attributes.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// The console sees every line only when UNITY_LOG is set.
		static void Write(string line) { if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"))) Console.WriteLine(line); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	/// The game's native Android activity is not here: every static call answers the device id that the host holds.
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className) { }
		public T CallStatic<T>(string method, params object[] args) { return (T)(object)Host.AndroidDeviceId; }
		public void Dispose() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SocialPlatforms
{
	/// Placeholder so `using UnityEngine.SocialPlatforms;` compiles; the game uses no type from it.
	internal static class SocialPlatformsPlaceholder { }
}
