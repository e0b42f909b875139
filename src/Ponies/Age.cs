namespace Ponies
{
    /// <summary>
    /// Growth stages in order; the value indexes Pony.Bodies and grows by one.
    /// </summary>
    public enum Age
    {
        Baby,
        Child,
        Teen,
        Adult
    }
}
