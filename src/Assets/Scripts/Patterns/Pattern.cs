/*
 * A buyable pattern entry that adds the sprite shown for it.
 */
using Assets.Scripts.Coins;
using UnityEngine;

namespace Assets.Scripts.Patterns
{
    [System.Serializable]
    public class Pattern : BuyableData
    {
        public Sprite Sprite;
    }
}
