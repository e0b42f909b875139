/*
 * A component form of the IBuyable price and buy flag, so a scene object can carry its own price
 * set in the inspector.
 */
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class BuyableObject : MonoBehaviour, IBuyable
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

        public bool BuyingAllowed
        {
            get { return buyingAllowed; }
            set { buyingAllowed = value; }
        }
    }
}
