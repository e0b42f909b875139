/*
 * Puts one pony through every washing item in turn and checks the bubbles, Hygiene, Fun or coin
 * each one gives. A second test checks that a partly used soap keeps its size and remaining uses
 * across a save and load. Bubbles counts the pony's bubble sprites; Click presses a button without
 * stepping time.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Coins;
using Assets.Scripts.Items;
using Assets.Scripts.Pony.ObjectActions.Water;
using Assets.Scripts.Save.Data;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class WashingTests : ItemsGame
    {
        static int Bubbles(Pony pony)
        {
            // Only renderers tagged Bubble are counted, so other sprites under the container don't
            // change the result.
            return pony.BubbleContainer.GetComponentsInChildren<SpriteRenderer>().Count(bubble => bubble.tag == "Bubble");
        }

        static void Click(InWorldButton button)
        {
            UnityHost.MouseDown(button.gameObject);
            UnityHost.MouseUp(button.gameObject);
        }

        [Fact]
        public void SoapBrushShowerAndBathsWashThePony()
        {
            var pony = Play();
            pony.ponyData.Hygiene.AddValue(-8);
            var soap = Place("Soap", pony.Position);
            Touch(soap, pony);
            Hit(soap);
            Assert.Equal(2, Bubbles(pony));
            Assert.True(soap.transform.localScale.x < 1f);
            Release();

            // Seeding makes the six brush strokes give the same Hygiene gain each run. The strokes
            // are also expected to clear every bubble the soap left.
            Random.InitState(3);
            var brush = Place("Brush", pony.Position);
            Touch(brush, pony);
            int hygiene = pony.ponyData.Hygiene;
            for (int i = 0; i < 6; i++)
            {
                Hit(brush);
                Program.Run(0.5f);
            }
            Assert.True(pony.ponyData.Hygiene > hygiene);
            Assert.Equal(0, Bubbles(pony));
            Release();

            var shower = Object.FindObjectOfType<Shower>();
            Click(shower.UseButton);
            Program.Run(0.5f);
            Assert.True(shower.WaterSource.WaterOn);
            Assert.NotEmpty(Object.FindObjectsOfType<WaterDrop>());
            hygiene = pony.ponyData.Hygiene;
            // Stay rather than Enter keeps the pony under the water for the whole 5.1 s. The Exit
            // and the second press then turn the water off and disable the collider.
            UnityHost.Trigger(shower.Collider, pony.body.GetComponent<Collider2D>(), "Stay");
            Program.Run(5.1f);
            Assert.True(pony.ponyData.Hygiene > hygiene);
            UnityHost.Trigger(shower.Collider, pony.body.GetComponent<Collider2D>(), "Exit");
            Click(shower.UseButton);
            Assert.False(shower.WaterSource.WaterOn);
            Assert.False(shower.Collider.enabled);

            pony.ponyData.Hygiene.AddValue(-8);
            hygiene = pony.ponyData.Hygiene;
            SitOn(pony, Seat<BathAction>("Bath"));
            Program.Run(5.1f);
            Assert.True(pony.ponyData.Hygiene > hygiene);

            pony.ponyData.Fun.AddValue(-5);
            int fun = pony.ponyData.Fun;
            hygiene = pony.ponyData.Hygiene;
            SitOn(pony, Seat<PoolAction>("Pool"));
            Program.Run(10.1f);
            Assert.True(pony.ponyData.Hygiene > hygiene);
            Assert.True(pony.ponyData.Fun > fun);

            SitOn(pony, Seat<GoldenBathAction>("GoldenBath"));
            // The golden bath's reward appears as a Coin object; the test allows up to 150 s for
            // the first one.
            Assert.True(Program.RunUntil(() => Object.FindObjectsOfType<Coin>().Length > 0, 150f));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void SoapLastsFourUsesAndKeepsWhatIsLeftInTheSave()
        {
            var pony = Play();
            var soap = Place("Soap", pony.Position);
            Touch(soap, pony);
            // Two hits with no time between them still leave the two bubbles one hit gives. After
            // half a second a third hit leaves Toughness at 2.
            Hit(soap);
            Hit(soap);
            Assert.Equal(2, Bubbles(pony));
            Program.Run(0.5f);
            Hit(soap);
            Release();
            var scale = soap.transform.localScale.x;
            Assert.Equal(2, ((PlayItemsData.FoodData)soap.GetComponent<Soap>().Data).Toughness);

            // The restored soap must match the saved scale to 3 decimals. It is picked up through
            // its DraggableItem, with the left button held, before it touches the loaded pony.
            var loaded = SaveAndPlayAgain();
            var restored = Object.FindObjectOfType<Soap>();
            Assert.Equal(scale, restored.transform.localScale.x, 3);
            restored.GetComponent<Assets.Scripts.Dragging.DraggableItem>().Begin();
            UnityHost.SetMouseButton(0, true);
            Touch(restored.gameObject, loaded);
            Hit(restored.gameObject);
            Program.Run(0.5f);
            Hit(restored.gameObject);
            Program.Run(0.2f);

            // Two more hits use the soap up. Unity's == reports the destroyed object as null, the
            // pony shows four bubbles and no Soap remains among the scene items.
            Assert.True(restored == null);
            Assert.Equal(4, Bubbles(loaded));
            Assert.DoesNotContain(SceneItems, item => item.Name == "Soap");
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
