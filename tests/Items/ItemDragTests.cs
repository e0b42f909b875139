/*
 * Test for returning items to the inventory by dragging them to the top of the screen. PullToTop
 * moves the pointer and sets the item at the drag's target, and HintShown reads the to-inventory
 * hint. A whole apple is stored when released there, while a bitten apple is refused and stays,
 * and after a reload it keeps its bites, sprite and position.
 */
using Assets.Scripts.Dragging;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class ItemDragTests : ItemsGame
    {
        static readonly Vector3 TopOfScreen = new Vector3(1200, 1000, 0);

        /// <summary>
        /// The pointer goes to the top of the screen and the spring pulls the item under it.
        /// </summary>
        static Vector3 PullToTop(GameObject item)
        {
            // One step lets the drag read the pointer. The item is then set at its target
            // directly, and a second step runs with it there.
            UnityHost.MousePosition = TopOfScreen;
            UnityHost.Step(0.02f);
            Vector3 target = item.GetComponent<DraggableItem>().Target;
            item.transform.position = new Vector3(target.x, target.y, item.transform.position.z);
            UnityHost.Step(0.02f);
            return target;
        }

        static bool HintShown
        {
            get { return ToInventoryUI.Instance.Lerper.ShownObject.activeSelf; }
        }

        [Fact]
        public void ItemsGoBackToTheInventoryFromTheTopAndAreSavedWithTheirState()
        {
            var pony = Play();
            var apple = Place("Apple", new Vector3(3f, -2f, 2.67f));
            Assert.False(HintShown);
            var target = PullToTop(apple);
            // The target must be the pointer's world point at depth 10 + 2.67, where 2.67 is the
            // apple's z.
            var pointer = Camera.main.ScreenToWorldPoint(new Vector3(TopOfScreen.x, TopOfScreen.y, 10f + 2.67f));
            Assert.Equal(pointer.x, target.x, 2);
            Assert.Equal(pointer.y, target.y, 2);
            Assert.Equal(pointer.x, GrabPointer.Instance.transform.position.x, 2);
            Assert.True(HintShown);
            // Releasing while the hint is shown stores the apple: one Apple in the inventory and
            // none in the scene items.
            Release();

            Assert.True(apple == null);
            Assert.Equal(1, Inventory.Instance.InventoryData.ObjectsDict["Apple"].Count);
            Assert.DoesNotContain(SceneItems, item => item.Name == "Apple");

            pony.ponyData.Satiety.AddValue(-6);
            var bitten = Place("Apple", pony.MouthPosition);
            Touch(bitten, pony);
            // 1.6 s of contact gives one bite. The bitten apple shows no hint at the top and stays
            // in the scene on release.
            Program.Run(1.6f);
            Touch(bitten, pony, "Exit");
            PullToTop(bitten);
            Assert.False(HintShown);
            Release();
            Assert.NotNull(bitten);
            var position = bitten.transform.position;

            // After a reload the food keeps toughness 1, its bitten sprite and its x, and is not
            // full.
            SaveAndPlayAgain();
            var food = Object.FindObjectOfType<Food>();
            Assert.Equal(1, ((Assets.Scripts.Save.Data.PlayItemsData.FoodData)food.Data).Toughness);
            Assert.Same(food.Sprites[1], food.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(position.x, food.transform.position.x, 2);
            Assert.False(food.IsFull);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
