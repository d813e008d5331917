// Stand-in for the Unity engine's Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Draws come from System.Random, not Unity's generator, so sequences differ from Unity's.
        /// </summary>
        static System.Random rng = new System.Random();


        // Inclusive of both ends, as Unity's float Range.
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + (int)(rng.NextInt64((long)maxExclusive - minInclusive));
            if (maxExclusive < minInclusive) return minInclusive - (int)(rng.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }
}
