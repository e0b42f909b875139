namespace Ponies
{
    /// <summary>
    /// What the pony is doing: awake, asleep or dead.
    /// </summary>
    public enum State
    {
        Idle,
        Sleep,
        Death,
        Dream
    }
}
