// Stand-in for the Unity engine: Screen, RenderSettings and FogMode.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;

		/// <summary>
		/// The full-screen flag is ignored, and the size changes at once, where the engine waits
		/// for the frame's end.
		/// </summary>
		public static void SetResolution(int iWidth, int iHeight, bool iFullScreen) { width = iWidth; height = iHeight; }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static Color fogColor;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color ambientLight;
		public static float haloStrength;
		public static float flareStrength;
		public static Material skybox;

		// The engine's defaults for a new scene.
		public static void Reset()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = Color.gray; fogDensity = 0.01f;
			fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = new Color(0.2f, 0.2f, 0.2f);
			haloStrength = 0.5f; flareStrength = 1f; skybox = null;
		}
	}
}
