// Stand-in for the Unity engine (UnityEngine): random numbers from a generator with a fixed seed.
namespace UnityEngine
{
	public sealed class Random
	{
		static readonly System.Random rng = new System.Random(12345);

		// max excluded; returns min when max <= min
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		// max included
		public static float Range(float min, float max)
		{
			float t = (float)(rng.Next() / (double)(int.MaxValue - 1));
			return min + (max - min) * t;
		}
	}
}
