// Stand-in for the Unity engine (not Unity's code): LayerMask and the project's fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A bit mask of layers. Layer names come from a fixed table: Unity's built-in layers
    /// (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5) and the project's own
    /// from 8 on (Pony 8, BackgroundPony 9, Window 10).
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Pony", 8 },
            { "BackgroundPony", 9 },
            { "Window", 10 },
        };

        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        /// <summary>The layer index of a name, or -1 if there is no such layer.</summary>
        public static int NameToLayer(string layerName) =>
            layerName != null && Layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}
