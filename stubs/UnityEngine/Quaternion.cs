// Stand-in for the Unity engine: Quaternion (Euler angles in degrees, applied Z, then X, then Y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float iX, float iY, float iZ, float iW) { x = iX; y = iY; z = iZ; w = iW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float iAngle, Vector3 iAxis)
		{
			Vector3 aAxis = iAxis.normalized;
			float aHalf = iAngle * Mathf.Deg2Rad * 0.5f, aSin = (float)Math.Sin(aHalf);
			return new Quaternion(aAxis.x * aSin, aAxis.y * aSin, aAxis.z * aSin, (float)Math.Cos(aHalf));
		}

		public static Quaternion Euler(float iX, float iY, float iZ)
		{
			return AngleAxis(iY, Vector3.up) * AngleAxis(iX, Vector3.right) * AngleAxis(iZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 iEuler) { return Euler(iEuler.x, iEuler.y, iEuler.z); }

		// Read back from the rotation matrix M = Ry * Rx * Rz; each angle in 0..360.
		public Vector3 eulerAngles
		{
			get {
				float m02 = 2f * (x * z + w * y), m12 = 2f * (y * z - w * x), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
				float aX = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f)), aY, aZ;
				if (Math.Abs(m12) < 0.9999f) { aY = (float)Math.Atan2(m02, m22); aZ = (float)Math.Atan2(m10, m11); }
				else { aY = (float)Math.Atan2(-m20, m00); aZ = 0f; }
				return new Vector3(Mathf.Repeat(aX * Mathf.Rad2Deg, 360f), Mathf.Repeat(aY * Mathf.Rad2Deg, 360f), Mathf.Repeat(aZ * Mathf.Rad2Deg, 360f));
			}
		}

		public static Quaternion LookRotation(Vector3 iForward) { return LookRotation(iForward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 iForward, Vector3 iUp)
		{
			Vector3 aZ = iForward.normalized;
			// A zero forward gives identity, as in Unity, but here no warning is logged.
			if (aZ.sqrMagnitude < 1e-10f) return identity;
			Vector3 aX = Vector3.Cross(iUp, aZ);
			if (aX.sqrMagnitude < 1e-10f) aX = Vector3.Cross(Math.Abs(aZ.z) < 0.9f ? Vector3.back : Vector3.up, aZ);
			aX = aX.normalized;
			Vector3 aY = Vector3.Cross(aZ, aX);
			// Matrix with columns aX, aY, aZ to a quaternion.
			float aTrace = aX.x + aY.y + aZ.z;
			if (aTrace > 0f) {
				float s = (float)Math.Sqrt(aTrace + 1f) * 2f;
				return new Quaternion((aY.z - aZ.y) / s, (aZ.x - aX.z) / s, (aX.y - aY.x) / s, 0.25f * s);
			}
			if (aX.x > aY.y && aX.x > aZ.z) {
				float s = (float)Math.Sqrt(1f + aX.x - aY.y - aZ.z) * 2f;
				return new Quaternion(0.25f * s, (aY.x + aX.y) / s, (aZ.x + aX.z) / s, (aY.z - aZ.y) / s);
			}
			if (aY.y > aZ.z) {
				float s = (float)Math.Sqrt(1f + aY.y - aX.x - aZ.z) * 2f;
				return new Quaternion((aY.x + aX.y) / s, 0.25f * s, (aZ.y + aY.z) / s, (aZ.x - aX.z) / s);
			}
			float t = (float)Math.Sqrt(1f + aZ.z - aX.x - aY.y) * 2f;
			return new Quaternion((aZ.x + aX.z) / t, (aZ.y + aY.z) / t, 0.25f * t, (aX.y - aY.x) / t);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 aAxis = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(aAxis, v) * 2f;
			return v + t * q.w + Vector3.Cross(aAxis, t);
		}
	}
}
