// Stand-in for the RandomExtensions library: extra draws from System.Random. Written from the project's call sites.
using System;

namespace RandomExtensions
{
	/// <summary>
	/// Extension methods for System.Random.
	/// </summary>
	public static class RandomExt
	{
		/// <summary>
		/// true or false, each half of the time.
		/// </summary>
		public static bool NextBool(this Random random)
		{
			return random.Next(2) == 0;
		}

		/// <summary>
		/// A float from min (inclusive) to max (exclusive).
		/// </summary>
		public static float NextFloat(this Random random, float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
