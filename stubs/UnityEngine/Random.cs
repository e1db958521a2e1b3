// Stand-in for the Unity engine (UnityEngine): random numbers from a seedable generator.
namespace UnityEngine
{
	public sealed class Random
	{
		static int seedValue = 12345;
		static System.Random rng = new System.Random(seedValue);

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}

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
