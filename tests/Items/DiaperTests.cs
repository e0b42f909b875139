/*
 * Tests for diapers on a baby pony. The worn diaper turns dirty as hygiene falls, and a clean
 * diaper dragged onto the baby replaces a dirty one, which is left behind as a saved DiaperDirty
 * play item. If the worn diaper is clean, or the pony is no longer a baby, the worn one stays and
 * the new diaper is pushed aside.
 */
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class DiaperTests : ItemsGame
    {
        /// <summary>
        /// The worn diaper is the one found under the pony's torso.
        /// </summary>
        static Diaper Worn(Pony pony)
        {
            return pony.body.Torso.GetComponentInChildren<Diaper>();
        }

        [Fact]
        public void CleanDiaperReplacesTheDirtyOneOfABaby()
        {
            var pony = Play();
            var worn = Worn(pony);
            Assert.False(worn.IsDirty);
            // Losing 3 hygiene keeps the diaper clean; one more point makes it dirty.
            pony.AddProperty(pony.ponyData.Hygiene, -3);
            Assert.False(worn.IsDirty);
            pony.AddProperty(pony.ponyData.Hygiene, -1);
            Assert.True(worn.IsDirty);
            pony.AddProperty(pony.ponyData.Hygiene, -2);
            Assert.Same(worn.DirtySprite, worn.GetComponent<SpriteRenderer>().sprite);
            int hygiene = pony.ponyData.Hygiene;

            var diaper = Place("Diaper", pony.Position);
            Touch(diaper, pony);
            Release();

            // The old diaper has been destroyed, and Unity's overloaded == reports a destroyed
            // object as null, hence this comparison rather than Assert.Null.
            Assert.True(worn == null);
            Assert.Same(diaper.GetComponent<Diaper>(), Worn(pony));
            Assert.True(diaper.GetComponent<Diaper>().OnPony);
            // Changing the diaper adds 5 hygiene.
            Assert.Equal(hygiene + 5, (int)pony.ponyData.Hygiene);
            Assert.NotNull(GameObject.Find("DiaperDirty(Clone)"));
            Assert.Contains(SceneItems, item => item.Name == "DiaperDirty");
            Assert.DoesNotContain(SceneItems, item => item.Name == "Diaper");
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void DiaperIsOnlySwappedForADirtyOneOnABaby()
        {
            var pony = Play();
            var worn = Worn(pony);
            var diaper = Place("Diaper", pony.Position);
            float x = diaper.transform.position.x;
            Touch(diaper, pony);
            Release();
            Assert.Same(worn, Worn(pony));
            // A refused diaper is put one unit left of where it was; the second refusal below
            // moves it one unit further, to x - 2.
            Assert.Equal(x - 1, diaper.transform.position.x, 3);

            worn.MakeDirty();
            // The diaper is now dirty but the pony is a Child, so there is still no swap.
            // MouseDown picks the item up again before the second touch.
            pony.ponyData.age = Age.Child;
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(diaper);
            Touch(diaper, pony);
            Release();
            Assert.Same(worn, Worn(pony));
            Assert.Equal(x - 2, diaper.transform.position.x, 3);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
