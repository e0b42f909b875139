namespace Ponies
{
    /// <summary>
    /// Ordered from worst to best, so moods can be compared (mood > Mood.Normal).
    /// </summary>
    public enum Mood
    {
        Crying,
        Sad,
        Normal,
        Good,
        Laughing
    }
}
