using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Plugins.RichUnity.Save.DataLoaders
{
    /// <summary>
    /// Loads and saves data of type T. A subclass says how (LoadData, SaveData, and SourceExists
    /// when the source may be missing); SceneNames lists the scenes whose load loads this data.
    /// </summary>
    [Serializable]
    public abstract class DataLoader<T> : IDataLoader where T : IData
    {
        public List<string> SceneNames = new List<string>();

        private T data;
        private bool loaded;
        /// <summary>
        /// True once the data was read from its source or written to it.
        /// </summary>
        private bool hasSource;

        public T Data
        {
            get { return data; }
        }

        IData IDataLoader.Data
        {
            get { return data; }
        }

        public bool Loaded
        {
            get { return loaded; }
        }

        public abstract T LoadData();

        public abstract void SaveData(T data);

        /// <summary>
        /// A loader that does not say otherwise can always read its source (as settings kept in
        /// PlayerPrefs, which fall back to defaults).
        /// </summary>
        public virtual bool SourceExists
        {
            get { return true; }
        }

        /// <summary>
        /// The base loader does not know where its source is, so it writes new data over it and
        /// forgets the loaded data.
        /// </summary>
        public virtual void DeleteSource()
        {
            SaveData(CreateData());
            Unload();
        }

        public void Load()
        {
            hasSource = SourceExists;
            data = hasSource ? LoadData() : CreateData();
            loaded = true;
        }

        /// <summary>
        /// Writes the data. Loaded data whose source was deleted since it was read or written (a
        /// game reset) is not written back: it is forgotten, and the next load makes new data.
        /// </summary>
        public void Save()
        {
            if (loaded && hasSource && !SourceExists)
            {
                Unload();
                return;
            }
            SaveData(data);
            hasSource = true;
        }

        public bool ContainsScene(string sceneName)
        {
            return SceneNames != null && SceneNames.Contains(sceneName);
        }

        public void AddSceneName(string sceneName)
        {
            if (SceneNames == null)
            {
                SceneNames = new List<string>();
            }
            if (!SceneNames.Contains(sceneName))
            {
                SceneNames.Add(sceneName);
            }
        }

        public void RemoveSceneName(string sceneName)
        {
            if (SceneNames != null)
            {
                SceneNames.Remove(sceneName);
            }
        }

        /// <summary>
        /// New data for a missing source: a new T, or null when T is an interface or abstract.
        /// </summary>
        protected virtual T CreateData()
        {
            var type = typeof(T);
            return type.IsInterface || type.IsAbstract ? default(T) : (T)Activator.CreateInstance(type);
        }

        private void Unload()
        {
            data = default(T);
            loaded = false;
            hasSource = false;
        }
    }
}
