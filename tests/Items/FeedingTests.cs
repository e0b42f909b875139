/*
 * Tests for eating on a live pony. Food is bitten while it touches the pony's body, the milk
 * bottle and pacifier hold the pony while it sucks, and overfeeding ends in vomit that becomes a
 * saved play item. Each test places an item through ItemsGame, fires trigger phases by hand, and
 * runs the game for set seconds before reading satiety, sprites and scene items.
 */
using System.Linq;
using Assets.Scripts.Items;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class FeedingTests : ItemsGame
    {
        [Fact]
        public void FoodHeldUnderAPonyIsBittenThreeTimesAndGone()
        {
            var pony = Play();
            // After losing 6, satiety reads 4 at the first check; each bite adds 2 and moves the
            // apple to its next sprite.
            pony.ponyData.Satiety.AddValue(-6);
            var apple = Place("Apple", pony.MouthPosition);
            var renderer = apple.GetComponent<SpriteRenderer>();
            var sprites = apple.GetComponent<Food>().Sprites;
            Touch(apple, pony);

            // No bite has landed at 1.2 s. The first lands by 1.6 s and the next two about a
            // second apart (4, 6, 8, 10); the third bite removes the apple from the scene and from
            // its saved items.
            Program.Run(1.2f);
            Assert.Equal(4, (int)pony.ponyData.Satiety);
            Program.Run(0.4f);
            Assert.Equal(6, (int)pony.ponyData.Satiety);
            Assert.Same(sprites[1], renderer.sprite);
            Program.Run(1f);
            Assert.Equal(8, (int)pony.ponyData.Satiety);
            Assert.Same(sprites[2], renderer.sprite);
            Program.Run(1f);

            Assert.Equal(10, (int)pony.ponyData.Satiety);
            // Unity's == reports the destroyed apple as null.
            Assert.True(apple == null);
            Assert.DoesNotContain(SceneItems, item => item.Name == "Apple");
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void WhenOneOfTwoPoniesOnTheFoodLeavesTheOtherEatsOn()
        {
            Play();
            // A second pony is added to the saved data, and the game is reloaded so both ponies
            // spawn.
            GameData.PoniesData.Ponies.Add(new PonyData { Name = "Pony1", Location = Layouts.HomeSceneName });
            SaveAndPlayAgain();
            var stays = PoniesManager.Instance.Ponies[0];
            var leaves = PoniesManager.Instance.Ponies[1];
            stays.ponyData.Satiety.AddValue(-6);
            var apple = Place("Apple", stays.MouthPosition);
            Touch(apple, stays);
            Touch(apple, leaves);
            // The second pony's exit does not stop the first from eating: one bite of 2 brings it
            // to 6 within 1.6 s.
            Touch(apple, leaves, "Exit");

            Program.Run(1.6f);
            Assert.Equal(6, (int)stays.ponyData.Satiety);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void OverfedPonyVomitsAndTheVomitIsASavedPlayItem()
        {
            var pony = Play();
            // The seed fixes Random so the vomit outcome repeats on every run.
            Random.InitState(1);
            int hygiene = pony.ponyData.Hygiene;
            pony.ponyData.Satiety.AddValue(10);

            // Feeding an already full pony costs 3 hygiene and, after about a second, produces a
            // Vomit.
            pony.Feed(2);
            Assert.Equal(hygiene - 3, (int)pony.ponyData.Hygiene);
            Program.Run(1.1f);
            var vomit = Object.FindObjectOfType<Vomit>();
            Assert.NotNull(vomit);
            // When the vomit touches the floor it is replaced by a PlayableVomit, which joins the
            // scene's saved items and comes back after a reload.
            UnityHost.Trigger(vomit.GetComponent<Collider2D>(), GameObject.Find("Floor").GetComponent<Collider2D>(), "Enter");
            Program.Run(0.5f);

            Assert.True(vomit == null);
            Assert.Contains(SceneItems, item => item.Name == "PlayableVomit");
            Assert.Empty(UnityHost.Exceptions);
            SaveAndPlayAgain();
            Assert.NotNull(Object.FindObjectOfType<PlayableVomit>());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void BitesWaitForHalfASecondOfContactAndAnIdlePony()
        {
            var pony = Play();
            pony.ponyData.Satiety.AddValue(-6);
            var apple = Place("Apple", pony.MouthPosition);
            Touch(apple, pony);
            Program.Run(0.3f);
            // Contact is broken after 0.3 s, short of half a second, so there is no bite even
            // after 2 s.
            Touch(apple, pony, "Exit");
            Program.Run(2f);
            Assert.Equal(4, (int)pony.ponyData.Satiety);

            Touch(apple, pony);
            // Contact is held but the pony sleeps, so there is no bite until it is idle again;
            // then one lands within a second.
            pony.SetState(State.Sleep);
            Program.Run(2f);
            Assert.Equal(4, (int)pony.ponyData.Satiety);
            pony.SetState(State.Idle);
            Program.Run(1f);
            Assert.Equal(6, (int)pony.ponyData.Satiety);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void MilkBottleIsSippedThreeTimesAndPacifierSticksUntilDraggedOff()
        {
            var pony = Play();
            pony.ponyData.Satiety.AddValue(-6);
            // Placed one unit right of the mouth, the bottle snaps to the mouth's x on release,
            // and the pony cannot be dragged while it sucks.
            var bottle = Place("MilkBottle", pony.MouthPosition + Vector3.right);
            Touch(bottle, pony);
            Release();

            Assert.True(pony.Sucking);
            Assert.Equal(pony.MouthPosition.x, bottle.transform.position.x, 2);
            Assert.False(pony.DragEnabled);
            // By 3.2 s the pony is in a good mood and satiety has risen by 3 from 4. By 3.8 s the
            // bottle is gone, sucking has ended and dragging is allowed again.
            Program.Run(3.2f);
            Assert.Equal(Mood.Good, pony.ponyData.mood);
            Assert.Equal(7, (int)pony.ponyData.Satiety);
            Program.Run(0.6f);
            Assert.True(bottle == null);
            Assert.False(pony.Sucking);
            Assert.True(pony.DragEnabled);

            var nipple = Place("Nipple", pony.MouthPosition + Vector3.left);
            Touch(nipple, pony);
            Release();
            // The pacifier lifts a sad mood to good. Picking it up with the mouse ends the
            // sucking, but the pacifier itself remains.
            pony.SetMood(Mood.Sad);
            Program.Run(1.1f);
            Assert.True(pony.Sucking);
            Assert.Equal(Mood.Good, pony.ponyData.mood);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(nipple);
            Program.Run(0.2f);
            Assert.False(pony.Sucking);
            Assert.NotNull(nipple);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
