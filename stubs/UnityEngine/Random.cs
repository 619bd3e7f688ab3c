// Stand-in for UnityEngine (Unity engine): Random, a seedable deterministic generator (xorshift128).
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			// Spreads the seed over the four state words.
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// Uniform in [0, 1] inclusive.
		public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

		// Float: in [min, max] inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Int: in [min, max) exclusive of max; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (max > min)
				return min + (int)(Next() % (uint)(max - min));
			return max + 1 + (int)(Next() % (uint)(min - max));
		}
	}
}
