using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Host;
using Ponies;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// A player's way into the game through the host's layouts: Play on the main menu, the pony
    /// confirmed in PonyCreation, its egg landed and hatched in HomeScene.
    /// </summary>
    public abstract class Game : World
    {
        protected Game()
        {
            Layouts.RegisterAll();
        }

        protected static PPNGameData GameData
        {
            get { return DataSaveManager.Instance.GetData<PPNGameData>(); }
        }

        protected static StableData StableData
        {
            get { return DataSaveManager.Instance.GetData<StableData>(); }
        }

        /// <summary>
        /// From the main menu to HomeScene: a new game's pony, hatched; a saved game's first pony.
        /// </summary>
        protected static Pony Play()
        {
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Program.Run(0.5f);
            Program.Click("PlayButton");
            Program.RunUntil(() => Program.SceneName != Layouts.MainMenuScene, 5f);
            if (Program.SceneName == Layouts.PonyCreationScene)
            {
                Program.Run(0.5f);
                Program.Click("ConfirmButton");
            }
            Program.RunUntil(() => Program.SceneName == Layouts.HomeSceneName, 5f);
            Program.RunUntil(() =>
            {
                Program.DeliverEggEvents();
                return Object.FindObjectOfType<Egg>() == null && Object.FindObjectOfType<Pony>() != null;
            }, 10f);
            Program.Run(0.2f);
            return Object.FindObjectOfType<Pony>();
        }

        /// <summary>
        /// Saves, forgets the world as a closed game would, and plays the saved game again.
        /// </summary>
        protected static Pony SaveAndPlayAgain()
        {
            DataSaveManager.Instance.Save();
            UnityHost.Reset();
            Layouts.RegisterAll();
            return Play();
        }
    }
}
