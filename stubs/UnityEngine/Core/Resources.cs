// Stand-in for Unity's Resources and TextAsset: Load reads Resources/<path>.json or .txt beside the game assembly.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_Extensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
		/// <summary>A TextAsset for Resources/&lt;path&gt;.json (or .txt …) in AppContext.BaseDirectory; null when absent or another type is asked for.</summary>
		public static Object Load(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string ext in s_Extensions)
				if (File.Exists(basePath + ext))
					return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
			return null;
		}
	}
}
