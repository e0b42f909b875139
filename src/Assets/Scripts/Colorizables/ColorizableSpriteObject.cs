/*
 * A colourable part backed by the SpriteRenderer on the same object. The renderer is found in
 * Awake, so Color can only be used after Awake has run.
 */
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableSpriteObject : ColorizableObject
    {
        private SpriteRenderer spriteRenderer;

        public override Color Color
        {
            get
            {
                return spriteRenderer.color;
            }
            set
            {
                spriteRenderer.color = value;
            }
        }

        public void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }
}
