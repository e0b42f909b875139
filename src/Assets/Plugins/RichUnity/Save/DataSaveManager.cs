using Assets.Plugins.RichUnity.Save.DataLoaderBundles;
using Assets.Plugins.RichUnity.Save.DataLoaders;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Save
{
    /// <summary>
    /// Persistent singleton that loads and saves the data of its DataLoaderBundle's loaders
    /// (the bundle field, or the bundle beside it when left empty).
    /// </summary>
    public class DataSaveManager : MonoBehaviour
    {
        public static DataSaveManager Instance;

        public DataLoaderBundle DataLoaderBundle;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                if (DataLoaderBundle == null)
                {
                    DataLoaderBundle = GetComponent<DataLoaderBundle>();
                }
                DontDestroyOnLoad(gameObject);
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Loads every loader registered for the scene from its source (new data when there is
        /// none). Data already loaded is kept as it is, and loaders for other scenes are left
        /// alone.
        /// </summary>
        public void Load(string sceneName)
        {
            foreach (var loader in DataLoaders)
            {
                if (loader != null && !loader.Loaded && loader.ContainsScene(sceneName))
                {
                    loader.Load();
                }
            }
        }

        /// <summary>
        /// Writes all loaded data to its sources.
        /// </summary>
        public void Save()
        {
            foreach (var loader in DataLoaders)
            {
                if (loader != null && loader.Loaded)
                {
                    loader.Save();
                }
            }
        }

        /// <summary>
        /// The loaded data of type T, or null when it is not loaded.
        /// </summary>
        public T GetData<T>() where T : class
        {
            foreach (var loader in DataLoaders)
            {
                if (loader != null && loader.Loaded && loader.Data is T)
                {
                    return (T)loader.Data;
                }
            }
            return null;
        }

        /// <summary>
        /// The bundle's loader of type T, or null.
        /// </summary>
        public T GetDataLoader<T>() where T : class, IDataLoader
        {
            foreach (var loader in DataLoaders)
            {
                var typed = loader as T;
                if (typed != null)
                {
                    return typed;
                }
            }
            return null;
        }

        private IDataLoader[] DataLoaders
        {
            get
            {
                if (DataLoaderBundle == null)
                {
                    DataLoaderBundle = GetComponent<DataLoaderBundle>();
                }
                return DataLoaderBundle != null ? DataLoaderBundle.DataLoaders : new IDataLoader[0];
            }
        }
    }
}
