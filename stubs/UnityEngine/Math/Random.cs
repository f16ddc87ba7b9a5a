// Stand-in for UnityEngine.Random (Unity engine, not available here): Unity's random number calls, backed by System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random(Environment.TickCount);

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		// A float between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int from min (included) to max (excluded); min when they are equal; (max, min] when max < min.
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + s_Rng.NextInt64((long)max - min));
			if (min > max)
				return (int)(min - s_Rng.NextInt64((long)min - max));
			return min;
		}
	}
}
