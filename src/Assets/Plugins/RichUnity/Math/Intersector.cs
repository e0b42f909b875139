using UnityEngine;

namespace Assets.Plugins.RichUnity.Math
{
    public static class Intersector
    {
        /// <summary>
        /// The overlap of two rectangles; an empty rectangle (zero size) when they do not overlap.
        /// </summary>
        public static Rect Intersection(Rect a, Rect b)
        {
            float xMin = Mathf.Max(a.xMin, b.xMin);
            float yMin = Mathf.Max(a.yMin, b.yMin);
            float xMax = Mathf.Min(a.xMax, b.xMax);
            float yMax = Mathf.Min(a.yMax, b.yMax);
            if (xMax <= xMin || yMax <= yMin)
            {
                return new Rect(0, 0, 0, 0);
            }
            return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
        }
    }
}
