// Stand-in for Unity's rendering assets and components: Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Shader, Texture(2D), RenderTexture, Mesh, Sprite, Graphics. Nothing is drawn; state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		public bool isSupported { get { return true; } }
		public Shader() { }
		public Shader(string name) { this.name = name; }
		/// Every shader name is available; the same name answers the same Shader.
		public static Shader Find(string name)
		{
			Shader s;
			if (!known.TryGetValue(name, out s)) { s = new Shader(name); known[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		/// Copy of another material (its shader and properties).
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string prop, Color c) { colors[prop] = c; }
		public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : Color.white; }
		public void SetFloat(string prop, float f) { floats[prop] = f; }
		public float GetFloat(string prop) { float f; return floats.TryGetValue(prop, out f) ? f : 0f; }
		public void SetTexture(string prop, Texture t) { textures[prop] = t; }
		public Texture GetTexture(string prop) { Texture t; return textures.TryGetValue(prop, out t) ? t : null; }
		public bool HasProperty(string prop) { return colors.ContainsKey(prop) || floats.ContainsKey(prop) || textures.ContainsKey(prop); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		/// The bytes last given to LoadImage (the encoded PNG/JPG), or null.
		public byte[] loadedBytes;

		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// Stores the bytes; reads the size from a PNG or JPEG header. False (size kept) when the data is neither.
		public bool LoadImage(byte[] data)
		{
			loadedBytes = data;
			int w, h;
			if (!ReadSize(data, out w, out h)) return false;
			width = w; height = h;
			return true;
		}

		static bool ReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					byte m = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Mesh : Object { }

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;	// sharedMaterial is this renderer's own copy, made by `material`

		/// As in Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial || sharedMaterial == null)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material((Shader)null);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public static class Graphics
	{
		/// Number of Blit calls so far (nothing is drawn).
		public static int blitCount;
		public static Material lastBlitMaterial;
		public static void Blit(Texture source, RenderTexture dest) { blitCount++; }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { blitCount++; lastBlitMaterial = mat; }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { blitCount++; lastBlitMaterial = mat; }
	}
}
