/*
 * Play-mode tests for furniture and room editing. Each test drives a running game through the base
 * class's helpers (Play, BeginMoving, Press, Click, Frames), then reads positions, button states,
 * coin totals and saved data. They cover the move mode's border and overlap checks, cancel and
 * to-inventory, the appearance and colour price totals, building rooms on the right up to the
 * per-side maximum, and enabling driven by game-state changes. UI objects are found by GameObject
 * name, so a renamed or inactive object makes GameObject.Find return null and the helper throws.
 * Each test ends by requiring that the host logged no exceptions.
 */
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Rooms;
using Assets.Scripts.Selectables;
using Assets.Scripts.StateChanged;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Furniture
{
    /// <summary>
    /// The rules the furniture jobs rest on: the move borders and overlaps, cancel and
    /// to-inventory, the price totals, the rooms' indices and maximum, the state-driven parts.
    /// </summary>
    public class FurnitureRulesTests : FurnitureGame
    {
        /// <summary>
        /// Looked up by name on every call, so it returns the button as it is at that moment.
        /// </summary>
        static Button UIButton(string name)
        {
            return GameObject.Find(name).GetComponent<Button>();
        }

        static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        /// <summary>
        /// True when the text currently uses its switcher's NotEnoughFont, the look for a price the
        /// coins cannot cover. The switcher is read from the same GameObject as the Text.
        /// </summary>
        static bool NotEnoughFont(string name)
        {
            var text = GameObject.Find(name).GetComponent<Text>();
            return text.font == text.GetComponent<TextFontSwitcher>().NotEnoughFont;
        }

        [Fact]
        public void StepsStopAtTheBorderAndEachSideButtonShowsOnlyWhileAStepFits()
        {
            var sofa = BeginMoving("Sofa");
            var mover = ObjectMover.Instance;
            // The counter caps the loop at 100 presses, so a left button that never hides cannot
            // hang the test. The && short-circuits, so steps grows only while the button is shown.
            int steps = 0;
            while (mover.LeftButton.gameObject.activeSelf && steps++ < 100)
            {
                Press(mover.LeftButton);
            }
            // The border is half a unit inside the closed left wall (-45); the sofa is 3 wide.
            Assert.Equal(-42f, sofa.ObjectPosition.x, 3);
            // At the border only the left side is closed: the right button stays, and one step
            // right brings the left button back.
            Assert.False(sofa.CanMoveLeft);
            Assert.True(mover.RightButton.gameObject.activeSelf);
            Press(mover.RightButton);
            Assert.True(mover.LeftButton.gameObject.activeSelf);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AnOverlapShowsTheRedAreaAndDisablesApplyUntilItEnds()
        {
            var sofa = BeginMoving("Sofa");
            var mover = ObjectMover.Instance;
            var table = Movable("Table");
            // The sofa starts at x 2 (the cancel test asserts this) and is 3 wide, and each press
            // moves it one unit. After this press it spans 1.5 .. 4.5 and clears the table, so
            // Apply stays usable.
            Press(mover.RightButton);
            Assert.True(mover.ApplyButton.interactable);
            Press(mover.RightButton);
            // The sofa (2.5 .. 5.5) overlaps the table (5 .. 7): the red area covers the overlap.
            Assert.True(table.CollisionBadArea.activeSelf);
            // The red area is centred on the overlap 5 .. 5.5: (5 + 5.5) / 2 = 5.25.
            Assert.Equal(5.25f, table.CollisionBadArea.transform.position.x, 3);
            Assert.Equal(1f, table.CollisionBadArea.transform.localScale.x);
            Assert.True(sofa.Collided);
            // While the moving piece collides, Apply cannot be pressed. One step back left ends
            // the overlap, and all three checks reverse.
            Assert.False(mover.ApplyButton.interactable);
            Press(mover.LeftButton);
            Assert.False(table.CollisionBadArea.activeSelf);
            Assert.False(sofa.Collided);
            Assert.True(mover.ApplyButton.interactable);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void CancelPutsThePieceAndItsPonyBackAndKeepsTheSavedPlace()
        {
            var pony = Play();
            Frames();
            // The seated pony moves with the sofa; ponyX is its seated position, used to check
            // that cancel carries it back too.
            var seat = SitOnSofa(pony);
            float ponyX = pony.body.transform.position.x;
            Click("MoveModeButton");
            Press(Body("Sofa"));
            Frames();
            var sofa = ObjectMover.Instance.ObjectToMove;
            Press(ObjectMover.Instance.RightButton);
            Press(ObjectMover.Instance.RightButton);
            Click("MoveCancelButton");
            // Two steps right, then cancel: the sofa returns to its start x of 2 and the seated
            // pony to ponyX.
            Assert.Equal(2f, sofa.ObjectPosition.x, 3);
            Assert.Equal(ponyX, pony.body.transform.position.x, 3);

            // A flip undoes the pony's actions, so a cancel then leaves the pony where it was.
            Frames();
            Press(Body("Sofa"));
            Frames();
            // One step right carries the seated pony to ponyX + 1, and the flip then frees it from
            // the seat. Cancel then restores only the sofa (x 2, FlipX 1), and the freed pony
            // stays at ponyX + 1.
            Press(ObjectMover.Instance.RightButton);
            Press(ObjectMover.Instance.FlipButton);
            Assert.Null(seat.Pony);
            Click("MoveCancelButton");
            Assert.Equal(2f, sofa.ObjectPosition.x, 3);
            Assert.Equal(1f, sofa.FlipX);
            Assert.Equal(ponyX + 1f, pony.body.transform.position.x, 3);
            // The saved data still holds x 2, and after a cancel the game stays in MoveEdit rather
            // than returning to play.
            Assert.Equal(2f, sofa.FurniturePieceData.Position.X, 3);
            Assert.Equal(GameStateManager.States.MoveEdit, GameStateManager.Instance.State);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ToInventoryFreesItsPoniesAndStoresThePiece()
        {
            var pony = Play();
            Frames();
            var seat = SitOnSofa(pony);
            Click("MoveModeButton");
            Press(Body("Sofa"));
            Frames();
            // The piece goes to the inventory while a pony sits on it. The seat and the pony both
            // drop their link, the inventory gains one Sofa, the home scene's saved pieces lose
            // it, and nothing stays selected.
            Click("MoveToInventoryButton");
            Assert.Null(seat.Pony);
            Assert.Null(pony.SittingPlace);
            Assert.Equal(1, GameData.InventoryData.ObjectsDict["Sofa"].Count);
            Assert.DoesNotContain(GameData.FurnitureData.FurniturePiecesDict[Layouts.HomeSceneName], p => p.Name == "Sofa");
            Assert.Equal(2, FurnitureManager.Instance.GetComponentsInChildren<MovableObject>().Length);
            Assert.Null(SelectedManager.Instance.Selected);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TotalsAddTheShownPricesAndMarkWhetherTheCoinsSuffice()
        {
            Play();
            // 399 is one coin short of the 400 total built below, so the same session shows both
            // the not-enough state and the affordable state.
            MasterOfCoin.Instance.Value.AddValue(399);
            Frames();
            Click("AppearanceEditButton");
            // Two hair steps reach hairstyle 2, then one step each on cutie mark, hat and glasses;
            // the total sums the prices shown.
            foreach (var next in new[] { "NextHairButton", "NextHairButton", "NextCutieMarkButton", "NextHatButton", "NextGlassesButton" })
            {
                Click(next);
            }
            // Hairstyle 2 (100), cutie mark, hat and glasses 0 (100 each).
            Assert.Equal("400@", Text("AppearanceTotalText"));
            Assert.False(UIButton("AppearanceApplyButton").interactable);
            Assert.True(NotEnoughFont("AppearanceTotalText"));
            // Stepping the hat back removes its 100: 400 - 100 = 300, which 399 coins cover, so
            // Apply and the normal font return.
            Click("PrevHatButton");
            Assert.Equal("300@", Text("AppearanceTotalText"));
            Assert.True(UIButton("AppearanceApplyButton").interactable);
            Assert.False(NotEnoughFont("AppearanceTotalText"));
            // Deny charges nothing, which the final check of 399 coins confirms.
            Click("AppearanceDenyButton");

            Click("ColorModeButton");
            Press(Rooms.StartCentralRoom.Ceiling.gameObject);
            Frames();
            for (int i = 0; i < 3; i++)
            {
                Click("NextPatternButton");
            }
            // After three Next clicks the ceiling is at its last pattern, so the Next button is
            // gone and the total reads 200.
            Assert.Null(GameObject.Find("NextPatternButton"));
            Assert.Equal("200@", Text("ColorTotalText"));
            Click("PrevPatternButton");
            Click("PrevPatternButton");
            Click("PrevPatternButton");
            // Three steps back return to the ceiling's own pattern, whose total is 0, so applying
            // charges nothing and the coins stay 399.
            Assert.Equal("0@", Text("ColorTotalText"));
            Click("ColorApplyButton");
            Assert.Equal(399, (int)MasterOfCoin.Instance.Value);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ASecondColourSessionOnAnObjectOfAnotherColourOpensWithNoFee()
        {
            Play();
            // 70 coins are added; the floor's new colour costs 30, leaving 40.
            MasterOfCoin.Instance.Value.AddValue(70);
            Frames();
            Click("ColorModeButton");
            Press(Rooms.StartCentralRoom.Floor.gameObject);
            Frames();
            // Hue 0.5 at full saturation gives the floor a colour other than its start.
            GameObject.Find("HueSlider").GetComponent<Slider>().value = 0.5f;
            GameObject.Find("SaturationSlider").GetComponent<Slider>().value = 1f;
            Click("ColorApplyButton");
            Assert.Equal(40, (int)MasterOfCoin.Instance.Value);

            var wall = Rooms.StartCentralRoom.BackWall;
            // The back wall is a separate object, still white. Opening it starts a new session
            // with no price line and a 0 total, so the floor's fee does not carry over.
            Press(wall.gameObject);
            Frames();
            Assert.Null(GameObject.Find("ColorPriceText"));
            Assert.Equal("0@", Text("ColorTotalText"));
            Click("ColorApplyButton");
            Assert.Equal(40, (int)MasterOfCoin.Instance.Value);
            Assert.Equal(Color.white, wall.Color);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void BuiltRoomsTakeTheNextIndexSaveTheirColoursThereAndCloseTheSideAtItsMaximum()
        {
            Play();
            Frames();
            Click("MoveModeButton");
            Press(GameObject.Find("BuildRightButton"));
            Frames();
            // Before any coins are added the build price is not covered: Yes is disabled and the
            // price shows the not-enough font.
            Assert.False(UIButton("BuildYesButton").interactable);
            Assert.True(NotEnoughFont("BuildPriceText"));
            Click("BuildNoButton");
            // 1030 coins are added to pay for the two right-side rooms built next.
            MasterOfCoin.Instance.Value.AddValue(1030);
            for (int i = 0; i < 2; i++)
            {
                Press(GameObject.Find("BuildRightButton"));
                Frames();
                Click("BuildYesButton");
            }
            // Two builds reach Layouts.MaxRoomsPerSide. The right build button then disappears,
            // and the closed right wall's state enabler is switched off.
            Assert.Equal(Layouts.MaxRoomsPerSide, Rooms.RightRoomsNumber);
            Assert.Null(GameObject.Find("BuildRightButton"));
            Assert.False(Rooms.ClosedRightWall.GetComponent<StateChangedObjectEnabler>().enabled);
            // The newest right room has index 3, and the closed wall has moved to x 105.
            Assert.Equal(3, Rooms.CurrentBackWallRight.RoomIndex);
            Assert.Equal(105f, Rooms.ClosedRightWall.transform.position.x);

            // The middle built room (index 2) keeps its colour in RightRoomDataList[1].
            var ceiling = System.Array.Find(Object.FindObjectsOfType<Ceiling>(), c => c.RoomIndex == 2);
            Click("DoneButton");
            Click("ColorModeButton");
            Press(ceiling.gameObject);
            Frames();
            GameObject.Find("SaturationSlider").GetComponent<Slider>().value = 0.5f;
            Click("ColorApplyButton");
            // HSVToRGB(0, 0.5, 1) is hue 0 at half saturation and full value, matching the
            // saturation slider set to 0.5.
            var pink = Color.HSVToRGB(0, 0.5f, 1);
            Assert.Equal(pink, (Color)GameData.RoomsData.RightRoomDataList[1].CeilingColor);
            // The last room, index 3, is saved at RightRoomDataList[2] and keeps the default
            // white.
            Assert.Equal(Color.white, (Color)GameData.RoomsData.RightRoomDataList[2].CeilingColor);

            Click("DoneButton");
            // SaveAndPlayAgain resets the host and loads the save, so the checks below read what
            // was saved: three right rooms, the pink ceiling at x 60 and the closed wall still
            // disabled.
            SaveAndPlayAgain();
            Frames();
            Assert.Equal(3, Rooms.RightRoomsNumber);
            ceiling = System.Array.Find(Object.FindObjectsOfType<Ceiling>(), c => c.RoomIndex == 2);
            Assert.Equal(pink, ceiling.Color);
            Assert.Equal(60f, ceiling.transform.position.x);
            Assert.False(Rooms.ClosedRightWall.GetComponent<StateChangedObjectEnabler>().enabled);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void StateChangedPartsSwitchOnlyWhenTheirStatesBeginAndEnd()
        {
            Play();
            Frames();
            // A bare probe collider with an enabler whose only trigger state is DragItem.
            var collider = new GameObject("Probe").AddComponent<BoxCollider2D>();
            var enabler = collider.gameObject.AddComponent<StateChangedCollider2DEnabler>();
            enabler.TriggerStates = new[] { GameStateManager.States.DragItem };
            Frames();
            // Not in its state at first: nothing is switched off until the state has begun once.
            Assert.True(collider.enabled);
            // Entering DragItem keeps the collider on, leaving it for play turns it off, and
            // entering DragItem again turns it back on.
            GameStateManager.Instance.State = GameStateManager.States.DragItem;
            Frames();
            Assert.True(collider.enabled);
            GameStateManager.Instance.SetPlayState();
            Frames();
            Assert.False(collider.enabled);
            GameStateManager.Instance.State = GameStateManager.States.DragItem;
            Frames();
            Assert.True(collider.enabled);
            // The state changes leave time running at normal speed.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
