using System;

namespace Assets.Plugins.RichUnity.Save.Data
{
    /// <summary>
    /// A 2D position that BinaryFormatter can save. A struct, so a data field of this type is
    /// never null.
    /// </summary>
    [Serializable]
    public struct Vector2Data
    {
        public float X;
        public float Y;
    }
}
