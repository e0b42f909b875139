/*
 * Checks the pony portraits in the HUD and the singleton managers after Play. A portrait must show
 * the pony's colour and face, and once selected its needs texts must follow the values. Several
 * ponies must line up in a centred row, and duplicate managers must go while the first ones stay
 * in use. A portrait is reached through pony.PonyPortrate, and its parent's local x is its place
 * in the row.
 */
using System.Linq;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.Ponies;
using Host;
using Ponies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Locations
{
    public class HudTests : Game
    {
        /// <summary>
        /// Single throws unless exactly one active child's name starts with "Face_", so zero or two
        /// active faces fail the test.
        /// </summary>
        static string Shown(PonyPortrait portrait)
        {
            return portrait.transform.Cast<Transform>().Single(face => face.name.StartsWith("Face_") && face.gameObject.activeSelf).name;
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so this also fails if the text is not on
        /// screen.
        /// </summary>
        static string Need(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        [Fact]
        public void APortraitShowsThePonysFaceAndWhenSelectedItsNeedsLive()
        {
            var pony = Play();
            var portrait = pony.PonyPortrate;
            Assert.Single(Object.FindObjectsOfType<PonyPortrait>());
            Assert.Equal(0f, portrait.transform.parent.localPosition.x);
            Assert.Equal((Color)pony.ponyData.BodyColor, portrait.BodyImages[0].color);
            Assert.Equal("Face_" + pony.ponyData.mood, Shown(portrait));

            // A click with null event data selects the portrait's toggle; the second of running
            // lets the needs panel open.
            portrait.GetComponent<Toggle>().OnPointerClick(null);
            Program.Run(1f);
            Assert.Equal(pony.ponyData.Satiety.CurrentValue.ToString(), Need("SatietyText"));
            // No frames run after AddProperty, so the satiety text must update as soon as the
            // value changes.
            pony.AddProperty(pony.ponyData.Satiety, -3);
            Assert.Equal(pony.ponyData.Satiety.CurrentValue.ToString(), Need("SatietyText"));
            Assert.Equal(pony.ponyData.Fun.CurrentValue.ToString(), Need("FunText"));

            // The Sleep and Death states must replace the mood face.
            pony.SetState(State.Sleep);
            Assert.Equal("Face_Sleep", Shown(portrait));
            pony.SetState(State.Death);
            Assert.Equal("Face_Death", Shown(portrait));
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// Neighbouring portraits are 120 apart and the row is centred: 3 portraits give -120, 0,
        /// 120 and 4 give -180, -60, 60, 180.
        /// </summary>
        [Theory]
        [InlineData(3, new[] { -120f, 0f, 120f })]
        [InlineData(4, new[] { -180f, -60f, 60f, 180f })]
        public void PortraitsMakeARowCentredOnTheScreen(int count, float[] xs)
        {
            Play();
            for (int i = 1; i < count; i++)
            {
                // The extra ponies are only added to the data, so they appear only after the save
                // and reload below.
                GameData.PoniesData.Ponies.Add(new PonyData { Name = "Pony" + i, Location = Layouts.HomeSceneName });
            }
            SaveAndPlayAgain();

            var row = PoniesManager.Instance.Ponies.Select(pony => pony.PonyPortrate.transform.parent.localPosition.x);
            Assert.Equal(xs, row.ToArray());
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// A second coin display, state, selection or move manager that wakes goes, and the first
        /// stays the one in use: the coins it shows still follow the total.
        /// </summary>
        [Fact]
        public void ASecondManagerThatWakesGoesAndTheFirstStaysInUse()
        {
            Play();
            var display = CoinDisplay.Instance;
            var states = GameStateManager.Instance;
            var selected = SelectedManager.Instance;
            var mover = ObjectMover.Instance;
            // Copies each manager's whole game object, so a second instance of each wakes in the
            // scene.
            foreach (var first in new MonoBehaviour[] { display, states, selected, mover })
            {
                Object.Instantiate(first.gameObject);
            }
            Program.Run(0.1f);

            Assert.Same(display, CoinDisplay.Instance);
            Assert.Same(states, GameStateManager.Instance);
            Assert.Same(selected, SelectedManager.Instance);
            Assert.Same(mover, ObjectMover.Instance);
            // Adding 7 coins after the copies have gone checks that the first display still
            // follows the total.
            MasterOfCoin.Instance.Value.AddValue(7);
            Assert.Equal(MasterOfCoin.Instance.Value.CurrentValue.ToString(), display.Text.text);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
