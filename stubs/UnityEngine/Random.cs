// Stand-in for Unity's Random: a seedable, repeatable generator (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The whole state is one int, so reading seed and setting it back resumes the same sequence.
        static uint state = 12345u;

        public static int seed { get => (int)state; set => state = (uint)value; }
        public static void InitState(int s) { state = (uint)s; }

        static uint Next()
        {
            state = state * 1664525u + 1013904223u;
            uint z = state;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        public static float value => (Next() & 0xFFFFFFu) / (float)0xFFFFFF;

        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(Next() % (uint)((long)max - min)));
            if (min > max) return (int)(min - (long)(Next() % (uint)((long)min - max)));
            return min;
        }
    }
}
