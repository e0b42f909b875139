/*
 * A serializable price plus a flag saying whether it may be bought, for use as a plain IBuyable
 * value inside other data.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Coins
{
    [Serializable]
    public class BuyableData : IBuyable
    {
        [SerializeField]
        private int price;
        [SerializeField]
        private bool buyingAllowed = true;

        public int Price
        {
            get { return price; }
            set { price = value; }
        }
        public bool BuyingAllowed {
            get { return buyingAllowed; }
            set { buyingAllowed = value; }
        }
    }
}
