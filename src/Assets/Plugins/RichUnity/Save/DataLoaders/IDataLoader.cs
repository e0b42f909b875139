using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Plugins.RichUnity.Save.DataLoaders
{
    /// <summary>
    /// One kind of saved data, its source, and the scenes whose load loads it.
    /// </summary>
    public interface IDataLoader
    {
        /// <summary>
        /// True once Load has run (the data itself may be null, as for settings).
        /// </summary>
        bool Loaded { get; }

        /// <summary>
        /// The loaded data, or null before Load.
        /// </summary>
        IData Data { get; }

        bool SourceExists { get; }

        /// <summary>
        /// Reads the data from its source, or makes new data when there is no source.
        /// </summary>
        void Load();

        /// <summary>
        /// Writes the loaded data to its source.
        /// </summary>
        void Save();

        void DeleteSource();

        bool ContainsScene(string sceneName);

        void AddSceneName(string sceneName);

        void RemoveSceneName(string sceneName);
    }
}
