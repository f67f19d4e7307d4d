// Stand-in for Unity's Application, AsyncOperation and SceneManager: scene switching at end of frame through Host's registered builders, platform, language, URLs.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian,
	}

	/// <summary>A scene load in progress: progress 0, then 0.9 at the end of the calling frame, then 1 and isDone when the scene switches at the end of the next one.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal float m_Progress;
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		/// <summary>Switches scene at the end of this frame (objects not kept by DontDestroyOnLoad are destroyed, the registered builder runs).</summary>
		public static void LoadLevel(string name)
		{
			if (string.IsNullOrEmpty(name)) { Host.Log("Scene '" + name + "' couldn't be loaded: no name."); return; }
			Host.RequestScene(name, null);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (string.IsNullOrEmpty(name)) { Host.Log("Scene '" + name + "' couldn't be loaded: no name."); return null; }
			AsyncOperation op = new AsyncOperation();
			Host.RequestScene(name, op);
			return op;
		}

		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Recorded in Host.OpenedUrls; nothing is opened.</summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
}
