// Stand-in for Unity's Time: the simulated clock that Host.Step advances (not the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		/// <summary>The last step times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		/// <summary>Advances by the unscaled step (simulated), so runs repeat.</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0 ? 0 : value; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = smoothDeltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
