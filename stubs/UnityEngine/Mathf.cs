// Stand-in for the Unity engine (UnityEngine): float math helpers (angles in radians, Lerp clamped).
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		/// <summary>
		/// Unlike Unity, which also has int overloads of Abs and Max, this stub has only float
		/// ones, so an int argument gives a float result.
		/// </summary>
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Max(params float[] values)
		{
			if (values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}
}
