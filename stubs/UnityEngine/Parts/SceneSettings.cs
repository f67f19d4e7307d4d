// Stand-in for Unity's Light, Camera, RenderSettings, QualitySettings, Screen, ParticleSystem and GUIText: state only, nothing is rendered.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		/// The first enabled Camera on an active object tagged "MainCamera", or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
	}

	public static class QualitySettings
	{
		public static float shadowDistance = 150f;
	}

	public class ParticleSystem : Component
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	/// Puts the settings above (and Graphics' record) back to their defaults; for Host.Reset.
	internal static class PartsSettings
	{
		internal static void Reset()
		{
			RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			RenderSettings.fogDensity = 0.01f;
			RenderSettings.fogStartDistance = 0f;
			RenderSettings.fogEndDistance = 300f;
			QualitySettings.shadowDistance = 150f;
			Graphics.blitCount = 0;
		}
	}
}
