namespace Ponies
{
    /// <summary>
    /// A plain pony first; a unicorn has a horn, a pegas wings, a pegicorn both.
    /// </summary>
    public enum Race
    {
        Pony,
        Unicorn,
        Pegas,
        Pegicorn
    }
}
