// Stand-in for Unity's PlayerPrefs: an in-memory dictionary saved to <persistentDataPath>/PlayerPrefs.json on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> [type, value] with type "int", "float" or "string"
		static Dictionary<string, string[]> s_Values = new Dictionary<string, string[]>();

		/// <summary>
		/// Unity keeps PlayerPrefs in the platform's own store, such as the registry on Windows or
		/// a plist on macOS; this stub keeps them as indented JSON under the host's persistent data
		/// path instead.
		/// </summary>
		static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); } }

		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string", out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); Save(); }
		public static void DeleteAll() { s_Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Host.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, string type, string value) { s_Values[key] = new[] { type, value }; Save(); }
		static bool Get(string key, string type, out string value)
		{
			value = null;
			if (!s_Values.TryGetValue(key, out string[] e) || e[0] != type) return false;
			value = e[1];
			return true;
		}
		/// <summary>Reads the file in the current persistentDataPath (empty when there is none).</summary>
		internal static void Load()
		{
			s_Values = new Dictionary<string, string[]>();
			try
			{
				if (File.Exists(FilePath)) s_Values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_Values;
			}
			catch (Exception e) { Host.Log("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
		}
		static PlayerPrefs() { Load(); }
	}
}
