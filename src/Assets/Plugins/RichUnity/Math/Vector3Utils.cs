using UnityEngine;

namespace Assets.Plugins.RichUnity.Math
{
    public static class Vector3Utils
    {
        /// <summary>
        /// The angle in degrees from the X axis to the vector in the XY plane, -180 to 180
        /// (counter-clockwise positive).
        /// </summary>
        public static float AngleX(Vector3 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }
    }
}
