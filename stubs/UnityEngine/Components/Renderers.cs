// Stand-in for the Unity engine (not Unity's code): Renderer and SpriteRenderer, which hold values and draw nothing.
using System;

namespace UnityEngine
{
    /// <summary>Base of the renderers: enabled and sorting values.</summary>
    public class Renderer : Component
    {
        /// <summary>Whether it would be drawn (no OnEnable/OnDisable messages, as in Unity).</summary>
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>World box: the local box moved by the transform's position and scaled by its lossy scale (rotation ignored).</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal Bounds WorldBounds(Bounds local)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 absScale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            return new Bounds(transform.position + Vector3.Scale(local.center, scale), Vector3.Scale(local.size, absScale));
        }
    }

    /// <summary>Shows a sprite: sprite, color (white), flips, size.</summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }

        public override Bounds bounds => sprite == null ? base.bounds : WorldBounds(sprite.bounds);
    }
}
