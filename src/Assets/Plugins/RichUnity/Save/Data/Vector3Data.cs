using System;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save.Data
{
    /// <summary>
    /// A Vector3 that BinaryFormatter can save, converting both ways with Vector3.
    /// </summary>
    [Serializable]
    public class Vector3Data : IData
    {
        public float X;
        public float Y;
        public float Z;

        public static implicit operator Vector3(Vector3Data data)
        {
            return new Vector3(data.X, data.Y, data.Z);
        }

        public static implicit operator Vector3Data(Vector3 vector)
        {
            return new Vector3Data { X = vector.x, Y = vector.y, Z = vector.z };
        }
    }
}
