/*
 * Draws a room's back wall with one of several child meshes, picked by which of its three windows
 * are open, and keeps the left and right side walls matched to it. UpdateMesh turns the window
 * counts into a child name under "Meshes" and switches to that child, carrying over its sprite and
 * colour. RechangeColor looks up the side-wall renderers and must run before the Color setter,
 * which writes to them without a null check. RechangeSprite copies the current sprite to whichever
 * side renderers have been found so far.
 */
using UnityEngine;

using Assets.Scripts.Utils;

namespace Assets.Scripts.Rooms
{
    public class BackWall : RoomElement
    {
        public GameObject LeftWall;
        public GameObject RightWall;
        private SpriteRenderer leftWallSpriteRenderer, rightWallSpriteRenderer;

        public SpriteMeshRenderer spriteMeshRenderer;

        public int LeftWindowOpenNumbers, CenterWindowOpenNumbers, RightWindowOpenNumbers;

        public override Color Color
        {
            get { return spriteMeshRenderer.Color; }
            set
            {
                spriteMeshRenderer.Color = value;

                float h, s, v;
                // Side walls keep the hue and saturation but lose 0.05 of brightness, clamped at
                // 0; for example v 0.9 becomes 0.85, and v 0.03 becomes 0.
                Color.RGBToHSV(value, out h, out s, out v);
                v -= 0.05f;
                if(v < 0)
                {
                    v = 0;
                }
                Color wallColor = Color.HSVToRGB(h, s, v);

                leftWallSpriteRenderer.color = wallColor;
                rightWallSpriteRenderer.color = wallColor;
            }
        }
        public override Sprite Sprite
        {
            get
            {
                return spriteMeshRenderer.Sprite;
            }
            set
            {
                spriteMeshRenderer.Sprite = value;
                RechangeSprite();
            }
        }

        public void Awake()
        {
            UpdateMesh();
        }

        public void UpdateMesh()
        {
            // Each count becomes "1" if above zero and "0" otherwise, in left-centre-right order;
            // left 2, centre 0, right 1 gives "101", so the child Meshes/101 is used.
            string suffix = (LeftWindowOpenNumbers > 0 ? "1" : "0") + (CenterWindowOpenNumbers > 0 ? "1" : "0") + (RightWindowOpenNumbers > 0 ? "1" : "0");
            SpriteMeshRenderer newSpriteMeshRenderer = transform.Find("Meshes").Find(suffix).GetComponent<SpriteMeshRenderer>();
            // Nothing changes when the same mesh is still chosen; on the first call
            // spriteMeshRenderer may be unset, so there is nothing to copy or hide.
            if (spriteMeshRenderer != newSpriteMeshRenderer)
            {
                if (spriteMeshRenderer != null)
                {
                    // Copying sprite and colour before hiding the old mesh keeps the wall looking
                    // the same across the swap.
                    newSpriteMeshRenderer.Sprite = spriteMeshRenderer.Sprite;
                    newSpriteMeshRenderer.Color = spriteMeshRenderer.Color;
                    spriteMeshRenderer.gameObject.SetActive(false);
                }
                spriteMeshRenderer = newSpriteMeshRenderer;
                RechangeSprite();
                spriteMeshRenderer.gameObject.SetActive(true);
            }
        }

        public void RechangeSprite()
        {
            if (leftWallSpriteRenderer != null)
            {
                leftWallSpriteRenderer.sprite = spriteMeshRenderer.Sprite;
            }
            if (rightWallSpriteRenderer != null)
            {
                rightWallSpriteRenderer.sprite = spriteMeshRenderer.Sprite;
            }
        }

        public void RechangeColor()
        {
            // The left wall's renderer is its Body/Back child and the right wall's is its
            // Body/Front child.
            leftWallSpriteRenderer = LeftWall.transform.Find("Body").Find("Back").GetComponent<SpriteRenderer>();
            rightWallSpriteRenderer = RightWall.transform.Find("Body").Find("Front").GetComponent<SpriteRenderer>();
            RechangeSprite();
            // Passing the colour back through the setter recomputes the darker tint for the side
            // walls just found.
            Color = spriteMeshRenderer.Color;
        }
    }
}
