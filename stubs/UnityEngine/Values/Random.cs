// Stand-in for the Unity engine (not Unity's code): Random, the shared random number source.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The shared random source. InitState(seed) makes the sequence repeatable (for tests);
    /// the numbers differ from Unity's own generator.
    /// </summary>
    public static class Random
    {
        private static System.Random source = new System.Random();

        /// <summary>Restarts the sequence from a seed.</summary>
        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(source.Next(0, 16777217) / 16777216.0);

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max), max excluded; min when both are equal; (max, min] when reversed.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max > min)
            {
                return source.Next(min, max);
            }
            return max + 1 + source.Next(0, min - max);
        }

        /// <summary>A point inside (or on) the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = source.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(value);
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
