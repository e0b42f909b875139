/*
 * A purchasable catalog entry pairing a price with a glasses sprite.
 */
using UnityEngine;
using Assets.Scripts.Coins;

namespace Ponies.Appearance
{
    [System.Serializable]
    public class Glasses : BuyableData
    {
        public Sprite GlassSprite;
    }
}
