using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Draws one sprite and colour over a shape made of several pieces, such as a wall around its
    /// window holes: every SpriteRenderer under this object takes the sprite and colour set here.
    /// </summary>
    public class SpriteMeshRenderer : MonoBehaviour
    {
        [SerializeField]
        private Sprite sprite;
        [SerializeField]
        private Color color = Color.white;

        public Sprite Sprite
        {
            get { return sprite; }
            set
            {
                sprite = value;
                Apply();
            }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Apply();
            }
        }

        void Awake()
        {
            Apply();
        }

        private void Apply()
        {
            // Inactive pieces are included, so a hidden variant is up to date when it is shown.
            foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
            {
                spriteRenderer.sprite = sprite;
                spriteRenderer.color = color;
            }
        }
    }
}
