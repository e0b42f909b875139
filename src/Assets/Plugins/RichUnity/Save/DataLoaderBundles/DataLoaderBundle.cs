using Assets.Plugins.RichUnity.Save.DataLoaders;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save.DataLoaderBundles
{
    /// <summary>
    /// The game's set of data loaders, kept beside the DataSaveManager.
    /// </summary>
    public abstract class DataLoaderBundle : MonoBehaviour
    {
        public abstract IDataLoader[] DataLoaders { get; }
    }
}
