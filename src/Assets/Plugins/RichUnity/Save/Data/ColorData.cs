/*
 * Holds a Color as four saveable floats and converts both ways implicitly, so save code can assign
 * a Color directly and read one back.
 */
using System;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save.Data
{
    /// <summary>
    /// A Color that BinaryFormatter can save. A new one is opaque white.
    /// </summary>
    [Serializable]
    public class ColorData : IData
    {
        public float R = 1;
        public float G = 1;
        public float B = 1;
        public float A = 1;

        public void Set(Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }

        public static implicit operator Color(ColorData data)
        {
            return new Color(data.R, data.G, data.B, data.A);
        }

        public static implicit operator ColorData(Color color)
        {
            // The new object starts white, but Set then overwrites all four channels, so none of
            // the default remains.
            var data = new ColorData();
            data.Set(color);
            return data;
        }
    }
}
