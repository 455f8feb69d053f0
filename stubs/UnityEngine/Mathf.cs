// Stand-in for the Unity engine's math types (written for this project, not copied).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Abs(float f) => MathF.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Round(float f) => MathF.Round(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		static float Repeat(float t, float len) => Clamp(t - MathF.Floor(t / len) * len, 0, len);
		public static float PingPong(float t, float len) => len - Abs(Repeat(t, len * 2) - len);
		public static float DeltaAngle(float from, float to)
		{
			float d = Repeat(to - from, 360);
			return d > 180 ? d - 360 : d;
		}
	}

	public static class Random
	{
		static readonly System.Random r = new System.Random();
		/// <summary>
		/// NextDouble stays below 1, so this stub never gives 1, whereas Unity's Random.value can
		/// return 1 because its range is inclusive.
		/// </summary>
		public static float value => (float)r.NextDouble();
		public static int Range(int min, int max) => min <= max ? r.Next(min, max) : min - r.Next(min - max);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}
}
