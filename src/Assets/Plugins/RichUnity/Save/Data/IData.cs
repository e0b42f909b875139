namespace Assets.Plugins.RichUnity.Save.Data
{
    /// <summary>
    /// Marks a class as saved data: what a DataLoader loads and saves.
    /// </summary>
    public interface IData
    {
    }
}
