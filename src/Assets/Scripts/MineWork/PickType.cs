/*
 * A buyable pick tier: damage removed per hit and the coin value it gives the ore.
 */
using Assets.Scripts.Coins;
using System;

namespace Assets.Scripts.MineWork
{
    public class PickType : BuyableObject
    {
        public String Name;

        public int Damage;

        public int Gold;
    }
}
