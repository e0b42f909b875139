/*
 * Ceiling part whose colour and sprite go straight to the SpriteRenderer on the same object; Awake
 * fetches that renderer, so both properties need Awake to have run first.
 */
using UnityEngine;

using Assets.Scripts.Utils;

namespace Assets.Scripts.Rooms
{
    public class Ceiling : RoomElement
    {
        private SpriteRenderer spriteRenderer;

        public override Color Color
        {
            get { return spriteRenderer.color; }
            set
            {
                spriteRenderer.color = value;
            }
        }
        public override Sprite Sprite
        {
            get
            {
                return spriteRenderer.sprite;
            }
            set
            {
                spriteRenderer.sprite = value;
            }
        }
        
        public void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }
}
