/*
 * Treats several sprite renderers as one colourable part. Setting Color paints all of them, and
 * reading it returns the first renderer's colour, or black when the array is empty.
 */
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableSpriteBundle : ColorizableObject
    {
        public SpriteRenderer[] SpriteRenderers;

        public override Color Color
        {
            get
            {
                return SpriteRenderers.Length == 0 ? Color.black : SpriteRenderers[0].color;
            }
            set {
                foreach (var spriteRenderer in SpriteRenderers)
                {
                    spriteRenderer.color = value;
                }
            }
        } 
    }
}
