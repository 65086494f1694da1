// Stand-in for Unity's API: Random
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_rng = new System.Random();

		public static void InitState(int seed) { s_rng = new System.Random(seed); }

		// Maximum excluded; min when the range is empty.
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(s_rng.Next() / (double)(int.MaxValue - 1)); } }
	}
}
