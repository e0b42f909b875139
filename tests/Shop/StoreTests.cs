/*
 * Tests of the item windows and the pony dialog. In store mode, PlayItemsWindow shows the price on
 * BuyButton as "N@" and a purchase moves coins into the Inventory. In inventory mode it shows
 * owned items, and PlaceButton puts a copy in the scene while taking it out of the inventory.
 * FurnitureWindow does the same for furniture in move mode, where Apply keeps a placed piece and
 * Cancel returns it. The arrow buttons skip items not for sale or not owned, and each arrow is
 * hidden at its end of the list. The new-pony dialog lets a player buy only with enough coins and
 * only below the pony limit.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Coins;
using Assets.Scripts.Dragging;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Pony;
using Assets.Scripts.UI.ItemsWindows;
using Host;
using Ponies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shop
{
    public class StoreTests : ShopGame
    {
        static PlayItemsWindow Window
        {
            get { return PlayItemsWindow.Instance; }
        }

        /// <summary>
        /// Owned items are keyed by item name, each with a count.
        /// </summary>
        static Dictionary<string, Assets.Scripts.Save.Data.InventoryData.InventoryObjectData> Owned
        {
            get { return Inventory.Instance.InventoryData.ObjectsDict; }
        }

        /// <summary>
        /// The price is read from the text inside the buy button.
        /// </summary>
        static string PriceText<T>(ItemsWindow<T> window) where T : ItemDescription
        {
            return window.BuyButton.GetComponentInChildren<Text>().text;
        }

        /// <summary>
        /// Half a second of play lets the window open before any check.
        /// </summary>
        static void Open(string button)
        {
            Program.Click(button);
            Program.Run(0.5f);
        }

        [Fact]
        public void StoreSellsWhatTheCoinsPayForAndTheInventoryPlacesIt()
        {
            Play();
            var food = PlayItemsManager.Instance.FoodDescriptions;
            string bought = food[0].name;
            // Adding the price plus 5 means a purchase should leave exactly 5 coins.
            MasterOfCoin.Instance.Value.AddValue(food[0].Price + 5);
            Open("FoodStoreButton");
            Assert.True(Window.StoreTitle.gameObject.activeInHierarchy && !Window.InventoryTitle.gameObject.activeInHierarchy);
            Assert.Equal(food[0].Price + "@", PriceText(Window));
            // The window's picture is the sprite of the item's own renderer.
            Assert.Same(food[0].GetComponentInChildren<SpriteRenderer>().sprite, Window.ObjectImage.sprite);
            Assert.False(Shown("PrevObjectButton"));
            Program.Click("NextObjectButton");
            Assert.Equal(food[1].Price + "@", PriceText(Window));
            Program.Click("PrevObjectButton");
            Assert.Equal(0, Window.CurrentObjectIndex);

            Program.Click("BuyButton");
            Assert.Equal(5, Coins);
            Assert.Equal("1", Window.CountText.text);
            Assert.Equal(1, Owned[bought].Count);
            // With only 5 coins left the button is off, and the click after it takes nothing and
            // adds nothing.
            Assert.False(Window.BuyButton.interactable);
            Program.Click("BuyButton");
            Assert.Equal(5, Coins);
            Assert.Equal(1, Owned[bought].Count);
            Program.Click("CloseButton");
            Program.Run(1f);
            Assert.False(Shown("StoreTitle"));

            // After the reload, the purchase is still in the inventory.
            SaveAndPlayAgain();
            Assert.Equal(1, Owned[bought].Count);
            Open("InventoryButton");
            Assert.True(Window.InventoryTitle.gameObject.activeInHierarchy && !Window.BuyButton.gameObject.activeInHierarchy);
            Assert.Equal(bought, Window.ItemDescriptions[Window.CurrentObjectIndex].name);
            // With a single owned item, neither arrow is shown.
            Assert.False(Shown("PrevObjectButton") || Shown("NextObjectButton"));
            // The mouse is held down at a screen point before PlaceButton's pointer-down handler
            // is called directly with no event data.
            UnityHost.MousePosition = new Vector3(1300, 700, 0);
            UnityHost.SetMouseButton(0, true);
            Window.PlaceButton.OnPointerDown(null);
            Program.Run(0.2f);
            // The placed object is the copy named after the item with "(Clone)" appended.
            var placed = PlayItemsManager.Instance.GetComponentsInChildren<DraggableItem>().Single(item => item.name == bought + "(Clone)");
            var cursor = Camera.main.ScreenToWorldPoint(UnityHost.MousePosition);
            // The copy sits under the cursor's world position, within 3 decimal places, and
            // GrabPointer holds it for dragging.
            Assert.Equal(cursor.x, placed.transform.position.x, 3);
            Assert.Equal(cursor.y, placed.transform.position.y, 3);
            Assert.Same(placed, Ponies.GrabPointer.Instance.DraggableObject);
            // Placing the only owned copy removes the key instead of leaving a count of 0.
            Assert.False(Owned.ContainsKey(bought));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void FurnitureFromTheInventoryIsPlacedAndAppliedOrCancelled()
        {
            Play();
            var table = FurnitureManager.Instance.FurniturePieces.First(piece => piece.name == "Table");
            // Two tables in the inventory show a count of "2".
            Inventory.Instance.AddObject(table);
            Inventory.Instance.AddObject(table);
            Program.Click("MoveModeButton");
            Open("FurnitureInventoryButton");
            Assert.Same(table, FurnitureWindow.Instance.ItemDescriptions[FurnitureWindow.Instance.CurrentObjectIndex]);
            Assert.Equal("2", FurnitureWindow.Instance.CountText.text);
            // Placed at the whole unit left of the camera.
            Camera.main.transform.position = new Vector3(2.7f, 0, -10f);
            Program.Click("PlaceButton");
            Program.Run(0.5f);
            var moved = ObjectMover.Instance.ObjectToMove;
            Assert.NotNull(moved);
            var piece = moved.GetComponentInParent<FurniturePiece>();
            // With the camera at x 2.7, the piece lands at x 2 under the FurnitureManager.
            Assert.Equal(2f, piece.transform.position.x, 3);
            Assert.Same(FurnitureManager.Instance.transform, piece.transform.parent);
            Program.Click("MoveApplyButton");
            Program.Run(0.5f);
            // Applying saves the piece in the home scene's furniture data at x 2 and leaves one
            // table in the inventory.
            Assert.Contains(GameData.FurnitureData.FurniturePiecesDict[Layouts.HomeSceneName], data => data.Name == "Table" && data.Position.X == 2f);
            Assert.Equal(1, Owned["Table"].Count);

            // Still in the move mode.
            int placedPieces = FurnitureManager.Instance.GetComponentsInChildren<FurniturePiece>().Length;
            Open("FurnitureInventoryButton");
            Program.Click("PlaceButton");
            Program.Run(0.5f);
            Program.Click("MoveCancelButton");
            Program.Run(0.5f);
            // Cancelling reopens the inventory window, keeps the table count at 1 and leaves no
            // extra piece in the scene.
            Assert.True(FurnitureWindow.Instance.InventoryTitle.gameObject.activeInHierarchy);
            Assert.Equal(1, Owned["Table"].Count);
            Assert.Equal(placedPieces, FurnitureManager.Instance.GetComponentsInChildren<FurniturePiece>().Length);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheStoreOpensOnAPieceForSaleAfterTheInventoryShowedOneThatIsNot()
        {
            Play();
            var table = FurnitureManager.Instance.FurniturePieces.First(piece => piece.name == "Table");
            // The table is owned but not for sale, so the inventory can open on it, while the
            // store has to move off it.
            table.BuyingAllowed = false;
            Inventory.Instance.AddObject(table);
            Program.Click("MoveModeButton");
            Open("FurnitureInventoryButton");
            Assert.Same(table, FurnitureWindow.Instance.ItemDescriptions[FurnitureWindow.Instance.CurrentObjectIndex]);
            Open("FurnitureStoreButton");
            Assert.True(FurnitureWindow.Instance.ItemDescriptions[FurnitureWindow.Instance.CurrentObjectIndex].BuyingAllowed);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PonyDialogShowsThePriceAndSaysYesOnlyWhenAffordableUntilSixPonies()
        {
            Play();
            Program.Click("NewPonyButton");
            Program.Run(1f);
            Assert.Equal(GamePonyCreator.PonyCreationPrice + "@", GameObject.Find("PriceText").GetComponent<Text>().text);
            // With no coins, Yes is off, and clicking it leaves the game in HomeScene.
            Assert.False(GameObject.Find("YesButton").GetComponent<Button>().interactable);
            Program.Click("YesButton");
            Program.Run(1f);
            Assert.Equal(Layouts.HomeSceneName, Program.SceneName);
            Program.Click("NoButton");
            Program.Run(1f);
            // Exactly the price is enough to turn Yes on.
            MasterOfCoin.Instance.Value.AddValue(GamePonyCreator.PonyCreationPrice);
            Program.Click("NewPonyButton");
            Program.Run(1f);
            Assert.True(GameObject.Find("YesButton").GetComponent<Button>().interactable);

            // Play already made one pony, so adding PonyLimit - 1 more reaches the limit. The
            // count of 6 that follows means the limit is 6 here.
            for (int i = 1; i < GamePonyCreator.PonyLimit; i++)
            {
                GameData.PoniesData.Ponies.Add(new PonyData { Name = "Pony" + i, Location = Layouts.HomeSceneName });
            }
            SaveAndPlayAgain();
            Assert.Equal(6, PoniesManager.Instance.Ponies.Count);
            // At the limit, neither the new-pony button nor its dialog is shown.
            Assert.False(Shown("NewPonyButton"));
            Assert.False(Shown("PonyCreatorDialog"));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(0)]
        [InlineData(1)]
        public void BuyingNeedsThePrice(int coinsOverPrice)
        {
            Play();
            var food = PlayItemsManager.Instance.FoodDescriptions[0];
            MasterOfCoin.Instance.Value.AddValue(food.Price + coinsOverPrice);
            Open("FoodStoreButton");
            Assert.Equal(coinsOverPrice >= 0, Window.BuyButton.interactable);
            Program.Click("BuyButton");
            Assert.Equal(coinsOverPrice >= 0, Owned.ContainsKey(food.name));
            // Example: with -1 the button is off and nothing is bought, so Coins stays at the
            // price - 1. With 0 or 1 the item is bought and only that surplus is left.
            Assert.Equal(coinsOverPrice >= 0 ? coinsOverPrice : food.Price + coinsOverPrice, Coins);
            // Now short of the price either way: refused, nothing taken.
            int left = Coins;
            // Below the price, TryToBuy returns false and leaves Coins untouched.
            Assert.False(MasterOfCoin.Instance.TryToBuy(food));
            Assert.Equal(left, Coins);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheToyStoreOpensOnAToyItSells()
        {
            Play();
            MasterOfCoin.Instance.Value.AddValue(5);
            Open("ToyStoreButton");
            var shown = Window.ItemDescriptions[Window.CurrentObjectIndex];
            Assert.True(shown.BuyingAllowed);
            Assert.Equal(shown.Price + "@", PriceText(Window));
            // The 5 coins do not cover this toy, so the click buys nothing and the inventory stays
            // empty.
            Program.Click("BuyButton");
            Assert.Empty(Owned);
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// The store steps over what is not for sale, and hides the arrow at either end.
        /// </summary>
        [Fact]
        public void StoreStepsThroughBuyableItems()
        {
            Play();
            var toys = PlayItemsManager.Instance.ToyDescriptions;
            for (int i = 0; i < toys.Count; i++)
            {
                // Only indexes 0, 2 and 3 are for sale, so Next skips 1. No item after 3 is for
                // sale, so the Next arrow is hidden there.
                toys[i].BuyingAllowed = i == 0 || i == 2 || i == 3;
            }
            Open("ToyStoreButton");
            Assert.Equal(0, Window.CurrentObjectIndex);
            Assert.False(Shown("PrevObjectButton"));
            Program.Click("NextObjectButton");
            Assert.Equal(2, Window.CurrentObjectIndex);
            Assert.Equal(toys[2].Price + "@", PriceText(Window));
            Program.Click("NextObjectButton");
            Assert.Equal(3, Window.CurrentObjectIndex);
            Assert.False(Shown("NextObjectButton"));
            Program.Click("PrevObjectButton");
            // Two Prev clicks go 3 to 2 to 0, skipping 1 on the way back.
            Program.Click("PrevObjectButton");
            Assert.Equal(0, Window.CurrentObjectIndex);
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// The inventory opens on an owned item (the nearest before the current one, else after
        /// it; none: no item shown) and steps over what is not owned.
        /// </summary>
        [Theory]
        [InlineData(2, 1, 1, 3)]
        [InlineData(0, 3, 3)]
        [InlineData(1, -1)]
        public void InventoryStepsThroughOwnedItems(int current, int shown, params int[] owned)
        {
            // Example (2, 1, 1, 3): index 2 is not owned and the nearest owned index before it is
            // 1, so the window shows 1 with Prev hidden and Next shown. With (0, 3, 3) nothing
            // lies before 0, so it opens on 3. With nothing owned, the picture and PlaceButton are
            // hidden.
            Play();
            var all = PlayItemsManager.Instance.ItemDescriptions;
            foreach (int i in owned)
            {
                Inventory.Instance.AddObject(all[i]);
            }
            Window.CurrentObjectIndex = current;
            Open("InventoryButton");
            Assert.Equal(shown >= 0, Window.ObjectImage.gameObject.activeInHierarchy);
            Assert.Equal(shown >= 0, Window.PlaceButton.gameObject.activeInHierarchy);
            if (shown >= 0)
            {
                Assert.Equal(shown, Window.CurrentObjectIndex);
                Assert.Equal(shown != owned[0], Shown("PrevObjectButton"));
                Assert.Equal(shown != owned[owned.Length - 1], Shown("NextObjectButton"));
            }
            if (owned.Length > 1)
            {
                // Next jumps straight to the second owned index, whose count is "1", and Prev goes
                // back to the first.
                Program.Click("NextObjectButton");
                Assert.Equal(owned[1], Window.CurrentObjectIndex);
                Assert.Equal("1", Window.CountText.text);
                Program.Click("PrevObjectButton");
                Assert.Equal(owned[0], Window.CurrentObjectIndex);
            }
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
