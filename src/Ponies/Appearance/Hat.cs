/*
 * A purchasable catalog entry pairing a price with a hat sprite.
 */
using UnityEngine;
using Assets.Scripts.Coins;

namespace Ponies.Appearance
{
    [System.Serializable]
    public class Hat : BuyableData
    {
        public Sprite HatSprite;
    }
}
