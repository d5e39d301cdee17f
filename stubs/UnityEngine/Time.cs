// Stand-in for the Unity engine: Time (30 frames a second).
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = timeScale / 30f;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}
}
