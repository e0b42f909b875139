/*
 * Rotates 2D vectors by an angle in degrees with the standard rotation matrix.
 */
using UnityEngine;

namespace Assets.Plugins.RichUnity.Math
{
    public static class Vector2Utils
    {
        /// <summary>
        /// The vector turned counter-clockwise by degrees.
        /// </summary>
        public static Vector2 Rotate(Vector2 vector, float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float sin = Mathf.Sin(radians);
            float cos = Mathf.Cos(radians);
            // Example: (1, 0) turned 90 degrees has cos 0 and sin 1, which gives (0, 1).
            return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
        }
    }
}
