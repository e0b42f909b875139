namespace Assets.Scripts.Coins
{
    /// <summary>
    /// Anything sold for coins: its price and whether the store offers it.
    /// </summary>
    public interface IBuyable
    {
        int Price { get; }
        bool BuyingAllowed { get; }
    }
}
