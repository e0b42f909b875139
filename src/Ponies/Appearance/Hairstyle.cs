/*
 * A purchasable hairstyle entry whose layered sprites the appearance editor previews.
 */
using UnityEngine;
using Assets.Scripts.Coins;

namespace Ponies.Appearance
{
    [System.Serializable]
    public class Hairstyle : BuyableData
    {
        //0 - Back; 1 - Front
        public Sprite[] HairStyleSprites;
    }
}
