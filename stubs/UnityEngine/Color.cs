// Stand-in for the Unity engine: Color and Rect.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float iR, float iG, float iB, float iA) { r = iR; g = iG; b = iB; a = iA; }
		public Color(float iR, float iG, float iB) : this(iR, iG, iB, 1f) { }

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float iX, float iY, float iWidth, float iHeight) { x = iX; y = iY; width = iWidth; height = iHeight; }
	}
}
