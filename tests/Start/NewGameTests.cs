/*
 * Tests of a whole new game. Play returns the hatched pony in HomeScene, and SaveAndPlayAgain
 * reloads the saved data and returns a different pony object. Each state change is checked after
 * the reload. The purchase test goes from the home dialog through the pony creation scene and
 * back, then waits for the new egg to hatch.
 */
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class NewGameTests : Game
    {
        [Fact]
        public void NewGameEndsWithAHatchedPonyInHomeScene()
        {
            var pony = Play();

            Assert.Equal(Layouts.HomeSceneName, Program.SceneName);
            Assert.NotNull(pony);
            Assert.False(pony.ponyData.InEgg);
            Assert.True(pony.body.gameObject.activeInHierarchy);
            // The saved data holds exactly one pony, and its location is the home scene.
            Assert.Single(GameData.PoniesData.Ponies);
            Assert.Equal(Layouts.HomeSceneName, pony.ponyData.Location);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void SaveAndLoadBringBackThePonyAndTheCoins()
        {
            var pony = Play();
            pony.SetRace(Race.Pegas);
            pony.ponyData.BodyColor.Set(new Color(0.2f, 0.4f, 0.6f));
            pony.ponyData.Satiety.AddValue(-4);
            pony.Position = new Vector3(1.5f, pony.Position.y, pony.Position.z);
            MasterOfCoin.Instance.Value.AddValue(250);
            // A short run of play lets the changes settle before the save.
            Program.Run(0.2f);

            var loaded = SaveAndPlayAgain();

            Assert.NotSame(pony, loaded);
            Assert.Equal(Race.Pegas, loaded.ponyData.race);
            // Adding -4 leaves 6 after the reload, so a new pony starts at 10 satiety.
            Assert.Equal(6, (int)loaded.ponyData.Satiety);
            // The x position is compared within 2 decimal places.
            Assert.Equal(1.5f, loaded.Position.x, 2);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f), (Color)loaded.ponyData.BodyColor);
            Assert.Equal(250, (int)MasterOfCoin.Instance.Value);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void SecondPonyBoughtThroughGamePonyCreatorTakes900Coins()
        {
            Play();
            MasterOfCoin.Instance.Value.AddValue(1000);
            Program.Click("NewPonyButton");
            Program.Run(1f);
            Program.Click("YesButton");
            Program.RunUntil(() => Program.SceneName == Layouts.PonyCreationScene, 5f);
            Program.Run(0.5f);
            Program.Click("ConfirmButton");
            Program.RunUntil(() => Program.SceneName == Layouts.HomeSceneName, 5f);
            // Egg events are delivered at each check until no Egg is left, which gives the
            // hatching up to 10 seconds.
            Program.RunUntil(() => { Program.DeliverEggEvents(); return Object.FindObjectOfType<Egg>() == null; }, 10f);

            // 1000 coins minus the 900 price leaves 100, with two ponies both in the data and in
            // the scene.
            Assert.Equal(100, (int)MasterOfCoin.Instance.Value);
            Assert.Equal(2, GameData.PoniesData.Ponies.Count);
            Assert.Equal(2, Object.FindObjectsOfType<Pony>().Length);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
