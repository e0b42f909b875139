/*
 * Tests for furniture seats and toilets used by a live pony. A pony dragged over a piece is
 * dropped onto its nearest seat and freed when picked up again. The toilet flushes after a delay,
 * and the golden toilet can drop a coin. Floor accidents are limited in time, and a mess can be
 * swung at the pony and flushed away. The last test checks that Cover counts its Show and Hide
 * calls.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Scripts.Coins;
using Assets.Scripts.Items;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Pony.ObjectActions.Water;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class FurnitureTests : ItemsGame
    {
        /// <summary>
        /// Reads whether the seat's action indicator child is active; the seat must have a child
        /// named "ActionIndicator(Clone)".
        /// </summary>
        static bool Indicator(ObjectAction seat)
        {
            return seat.transform.Find("ActionIndicator(Clone)").gameObject.activeSelf;
        }

        [Fact]
        public void PonyDraggedOverAPieceIsDroppedOnTheNearestSeatAndPickedUpAgain()
        {
            var pony = Play();
            // The pool has two seats, found among its children with inactive ones included.
            var left = Seat<PoolAction>("Pool", 0);
            var right = Seat<PoolAction>("Pool", 1);

            Grab(pony);
            // Holding the pony over the pool lights both indicators, but only the seat nearest the
            // pony's x is enlarged; moving over the other seat moves the enlargement there.
            Over(pony, left);
            Assert.True(Indicator(left) && Indicator(right));
            Assert.True(left.ExtraScale);
            Assert.False(right.ExtraScale);
            Over(pony, right);
            Assert.False(left.ExtraScale);
            Assert.Equal(ObjectAction.SelectedScale, right.transform.localScale.x, 3);
            // On release the pony takes the enlarged seat, its body turns kinematic, and both
            // indicators hide.
            Release();

            Assert.Same(pony, right.Pony);
            Assert.Same(right, pony.SittingPlace);
            Assert.True(pony.BodyIsKinematic());
            Assert.False(left.Done);
            Assert.False(Indicator(left) || Indicator(right));
            Assert.False(right.ExtraScale);

            // Picking the pony up again frees the seat and returns its body to physics.
            Grab(pony);
            Over(pony, right);
            Assert.False(right.Done);
            Assert.Null(pony.SittingPlace);
            Assert.False(pony.BodyIsKinematic());
            Assert.True(Indicator(right));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ToiletFlushesFourSecondsAfterSittingAndMessIsFlushedAway()
        {
            var pony = Play();
            pony.ponyData.Toilet.AddValue(-5);
            var toilet = Seat<ToiletAction>("Toilet");
            // Toilet reads 5 until 3.8 s after sitting and 8 or 9 by 4.1 s, so the flush comes
            // about four seconds in; about a second later the flush sound is playing.
            SitOn(pony, toilet);
            Program.Run(3.8f);
            Assert.Equal(5, (int)pony.ponyData.Toilet);
            Program.Run(0.3f);
            Assert.InRange((int)pony.ponyData.Toilet, 8, 9);
            Program.Run(1.1f);
            Assert.True(toilet.soundSource.GetComponent<AudioSource>().isPlaying);

            // The pony is lifted off the toilet before the accident below.
            Grab(pony);
            Over(pony, toilet);
            Release();
            int hygiene = pony.ponyData.Hygiene;
            // Losing 6 Toilet while off the toilet makes the pony soil the floor: hygiene drops by
            // 3, and a Shit joins the saved scene items.
            pony.AddProperty(pony.ponyData.Toilet, -6);
            Assert.Equal(hygiene - 3, (int)pony.ponyData.Hygiene);
            var shit = Object.FindObjectOfType<Shit>();
            Assert.NotNull(shit);
            Assert.Contains(SceneItems, item => item.Name == "Shit");
            Program.Run(0.5f);

            // Seeded so the loop below ends the same way on every run. It swings the held mess at
            // the pony at most 10 times, stopping once hygiene changes, and expects a drop of
            // exactly 1.
            Random.InitState(5);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(shit.gameObject);
            Touch(shit.gameObject, pony);
            hygiene = pony.ponyData.Hygiene;
            for (int i = 0; i < 10 && pony.ponyData.Hygiene == hygiene; i++)
            {
                Hit(shit.gameObject);
                Program.Run(0.3f);
            }
            Assert.Equal(hygiene - 1, (int)pony.ponyData.Hygiene);
            // The mess entering the toilet's collider is flushed: it is destroyed and removed from
            // the saved items.
            UnityHost.Trigger(shit.GetComponent<Collider2D>(), GameObject.Find("Toilet").GetComponent<Collider2D>(), "Enter");
            Release();

            Assert.True(shit == null);
            Assert.DoesNotContain(SceneItems, item => item.Name == "Shit");
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void GoldenToiletMayDropACoin()
        {
            var pony = Play();
            // Seeded. Up to 20 visits, each lowering Toilet by 4 and waiting 4.1 s for the flush,
            // until a coin appears; the coin is worth 5 and lies at the toilet's x to one decimal.
            Random.InitState(2);
            var toilet = Seat<GoldetToiletAction>("GoldenToilet");
            for (int i = 0; i < 20 && Object.FindObjectsOfType<Coin>().Length == 0; i++)
            {
                pony.ponyData.Toilet.AddValue(-4);
                SitOn(pony, toilet);
                Program.Run(4.1f);
            }
            var coin = Object.FindObjectOfType<Coin>();
            Assert.Equal(5, coin.Value);
            Assert.Equal(toilet.transform.position.x, coin.transform.position.x, 1);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PoopOnTheFloorHappensAtMostOnceEvery180Seconds()
        {
            var pony = Play();
            pony.ponyData.Toilet.AddValue(-5);
            // The first floor accident leaves one Shit and raises Toilet to 7 or 8.
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.Single(Object.FindObjectsOfType<Shit>());
            Assert.InRange((int)pony.ponyData.Toilet, 7, 8);

            // A second fall below 5 within 180 s makes no new mess and Toilet stays low; after 180
            // s, a fall makes the second one.
            pony.ponyData.Toilet.AddValue(-3);
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.Single(Object.FindObjectsOfType<Shit>());
            Assert.True(pony.ponyData.Toilet < 5);

            Program.Run(180f);
            pony.AddProperty(pony.ponyData.Toilet, -1);
            Assert.Equal(2, Object.FindObjectsOfType<Shit>().Length);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void CoverStaysShownWhileAnyShowIsUnmatched()
        {
            Play();
            var cover = new GameObject("Cover").AddComponent<Cover>();
            cover.gameObject.SetActive(false);
            // Shows and hides are counted: after two Shows, the first Hide keeps the cover shown
            // and the second hides it.
            cover.Show();
            cover.Show();
            cover.Hide();
            Assert.True(cover.gameObject.activeSelf);
            cover.Hide();
            Assert.False(cover.gameObject.activeSelf);
        }
    }
}
