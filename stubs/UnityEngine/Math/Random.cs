// Stand-in for UnityEngine's Random (engine not available here): one seedable generator
// (InitState); Range(int, int) excludes its maximum, Range(float, float) includes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
            // Reversed bounds give a number in (max, min].
            return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                        return v;
                }
            }
        }

    }
}
