using System;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Utils
{
    /// <summary>
    /// A set of sprites to pick from.
    /// </summary>
    [Serializable]
    public class SpriteBundle
    {
        public Sprite[] Sprites;

        /// <summary>
        /// A random sprite of Sprites, or null when it is empty.
        /// </summary>
        public Sprite GetRandomSprite()
        {
            if (Sprites == null || Sprites.Length == 0)
            {
                return null;
            }
            return Sprites[UnityEngine.Random.Range(0, Sprites.Length)];
        }
    }
}
