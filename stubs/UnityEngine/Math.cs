// Stand-in for UnityEngine.Mathf and UnityEngine.Random: float maths as Unity rounds it, one seeded generator.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        // Round and RoundToInt round a half to the even neighbour, as Unity does (2.5 -> 2, 3.5 -> 4).
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        internal static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public static class Random
    {
        static int s_Seed = Environment.TickCount;
        static System.Random s_Random = new System.Random(s_Seed);

        // Setting the seed restarts the sequence; reading it gives the last seed set.
        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Random = new System.Random(seed);
        }

        // An int in [min, max): max excluded; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
            if (min > max) return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
            return min;
        }

        // A float in [min, max], both ends included.
        public static float Range(float min, float max)
        {
            float t = (float)(s_Random.Next() / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }
    }
}
