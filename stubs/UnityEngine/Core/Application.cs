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
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel = -1;

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return s_LoadedLevel; } }
		/// <summary>Switches scene at the end of this frame (objects not kept by DontDestroyOnLoad are destroyed, the registered builder runs).</summary>
		public static void LoadLevel(string name)
		{
			if (string.IsNullOrEmpty(name)) { Host.Log("Scene '" + name + "' couldn't be loaded: no name."); return; }
			Host.RequestScene(name, null);
		}
		public static void LoadLevel(int index)
		{
			string n = Host.SceneName(index);
			if (n == null) Host.Log("Scene #" + index + " couldn't be loaded: not registered."); else Host.RequestScene(n, null);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (string.IsNullOrEmpty(name)) { Host.Log("Scene '" + name + "' couldn't be loaded: no name."); return null; }
			AsyncOperation op = new AsyncOperation();
			Host.RequestScene(name, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index)
		{
			string n = Host.SceneName(index);
			if (n == null) { Host.Log("Scene #" + index + " couldn't be loaded: not registered."); return null; }
			return LoadLevelAsync(n);
		}

		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>Recorded in Host.OpenedUrls; nothing is opened.</summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitRequested = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel }; }
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		public static AsyncOperation LoadSceneAsync(string name) { return Application.LoadLevelAsync(name); }
	}
}
