/*
 * Checks DataSaveManager. Loading for a scene fills in that scene's data, and what is loaded stays
 * with the same manager across a scene load. A save must be read back after a host reset and
 * re-registration, which stand for a new run.
 */
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Save.DataLoaders;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.RichUnity
{
    public class SaveTests : Game
    {
        [Fact]
        public void LoadReadsOnlyTheScenesLoadersAndKeepsWhatIsLoadedAcrossAScenesLoad()
        {
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Program.Run(0.2f);
            var manager = DataSaveManager.Instance;
            // The main menu on its own has not loaded the home data.
            Assert.Null(manager.GetData<PPNGameData>());

            manager.Load(Layouts.HomeSceneName);
            var data = manager.GetData<PPNGameData>();
            data.SceneData.SceneName = "Somewhere";
            UnityHost.LoadScene(Layouts.PonyCreationScene);
            // The second Load returns the same data object with the change kept. SourceExists is
            // false because nothing has been saved yet.
            manager.Load(Layouts.HomeSceneName);

            Assert.Same(manager, DataSaveManager.Instance);
            Assert.Same(data, manager.GetData<PPNGameData>());
            Assert.False(manager.GetDataLoader<PPNGameDataLoader>().SourceExists);
        }

        [Fact]
        public void SaveWritesLoadedDataThatTheNextRunReadsBack()
        {
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Program.Run(0.2f);
            DataSaveManager.Instance.Load(Layouts.HomeSceneName);
            DataSaveManager.Instance.GetData<StableData>().CurrentCoinNumber = 42;
            DataSaveManager.Instance.Save();

            // Reset and RegisterAll stand for a restart, so the 42 read below must come from the
            // saved data.
            UnityHost.Reset();
            Layouts.RegisterAll();
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Program.Run(0.2f);
            DataSaveManager.Instance.Load(Layouts.HomeSceneName);

            Assert.Equal(42, DataSaveManager.Instance.GetData<StableData>().CurrentCoinNumber);
        }
    }
}
