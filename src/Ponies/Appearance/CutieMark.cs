/*
 * A purchasable catalog entry pairing a price with a cutie mark sprite.
 */
using UnityEngine;
using Assets.Scripts.Coins;

namespace Ponies.Appearance
{
    [System.Serializable]
    public class CutieMark : BuyableData
    {
        public Sprite MarkSprite;
    }
}
