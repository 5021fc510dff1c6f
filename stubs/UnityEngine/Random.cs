// Stand-in for UnityEngine's Random: a process-wide generator on System.Random that InitState reseeds.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Shared pseudo-random source; the same InitState seed repeats the same sequence.
    /// </summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// Restarts the sequence from seed.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// A number in [0, 1].
        /// </summary>
        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        /// <summary>
        /// A float in [minInclusive, maxInclusive].
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>
        /// An int in [minInclusive, maxExclusive); min itself when the two are equal, and a number in
        /// (maxExclusive, minInclusive] when they are swapped.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
