/*
 * Exposes the three project loaders, assigned as fields, to the DataLoaderBundle base.
 */
using Assets.Plugins.RichUnity.Save.DataLoaderBundles;
using Assets.Plugins.RichUnity.Save.DataLoaders;
using Assets.Scripts.Save.DataLoaders;

namespace Assets.Scripts.Save.DataLoaderBundles
{
    public class PPNDataLoaderBundle : DataLoaderBundle
    {

        public PPNGameSettingsDataLoader PPNGameSettingsDataLoader;
        public PPNGameDataLoader PPNGameDataLoader;
        public StableDataLoader StableDataLoader;

        /// <summary>
        /// A new array is built on each read, in the order settings, game data, stable data.
        /// </summary>
        public override IDataLoader[] DataLoaders
        {
            get 
            {
                return new IDataLoader[]
                {
                    PPNGameSettingsDataLoader, PPNGameDataLoader, StableDataLoader
                };
            }
        }
    }
}
