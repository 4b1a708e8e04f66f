// Stand-in for part of the Unity engine: Random (one seedable generator, seed 0 by default so runs repeat).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int currentSeed;

		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		public static void InitState(int newSeed)
		{
			currentSeed = newSeed;
			rng = new System.Random(newSeed);
		}

		// A float in [0, 1], both ends included.
		public static float value { get { return (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }

		// The integer form excludes max (returns min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return rng.Next(min, max);
		}

		// The float form includes max.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
