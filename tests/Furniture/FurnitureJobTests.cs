/*
 * Plays the sofa, wall colour, floor pattern, room builder, window and pony appearance features
 * through the FurnitureGame helpers, and checks the game state, the coins and the saved GameData
 * after each step. Every test begins with Play, feeds input through Click, Press and slider
 * values, and calls Frames between steps so that host time passes and the trigger enters and exits
 * are delivered. Singletons such as ObjectMover, MasterOfCoin and SelectedManager, together with
 * GameData, carry the state the asserts read. Three tests press Done and then SaveAndPlayAgain to
 * check what comes back at load, and every test ends by asserting that UnityHost.Exceptions is
 * empty.
 */
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Patterns;
using Assets.Scripts.Pony.Appearance;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Selectables;
using Host;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Furniture
{
    /// <summary>
    /// One test a job of the furniture, colours, patterns, rooms, windows and appearance issue,
    /// played through the host's layouts.
    /// </summary>
    public class FurnitureJobTests : FurnitureGame
    {
        [Fact]
        public void MovingASofaStepsItWithItsPonyFlipsItAndApplySavesIt()
        {
            var pony = Play();
            Frames();
            // SitOnSofa drags the pony by its head, reports a Stay trigger between its body and
            // the sofa's Seats collider, releases the mouse and runs three frames; the SitAction
            // it returns must then hold this pony.
            var seat = SitOnSofa(pony);
            Assert.Same(pony, seat.Pony);
            // The x is taken before moving so that the seated pony's shift can be measured against
            // it.
            float ponyX = pony.body.transform.position.x;

            Click("MoveModeButton");
            Press(Body("Sofa"));
            Frames();
            var mover = ObjectMover.Instance;
            var sofa = mover.ObjectToMove;
            Assert.Equal(GameStateManager.States.MoveEditExact, GameStateManager.Instance.State);
            // Pressing the sofa's Body in Move mode enters MoveEditExact, where the left, right
            // and flip buttons are all shown.
            Assert.True(mover.LeftButton.gameObject.activeSelf && mover.RightButton.gameObject.activeSelf && mover.FlipButton.gameObject.activeSelf);

            Press(mover.RightButton);
            // One press of the right button leaves the sofa at x 3 and moves the seated pony by
            // exactly 1, both checked to three decimal places.
            Assert.Equal(3f, sofa.ObjectPosition.x, 3);
            Assert.Equal(ponyX + 1f, pony.body.transform.position.x, 3);
            Press(mover.FlipButton);
            Assert.Equal(-1f, sofa.FlipX);
            Click("MoveApplyButton");

            // Apply returns to MoveEdit, clears the selection and writes the piece into the home
            // scene's saved furniture list, where it is found by its name.
            Assert.Equal(GameStateManager.States.MoveEdit, GameStateManager.Instance.State);
            Assert.Null(SelectedManager.Instance.Selected);
            var saved = GameData.FurnitureData.FurniturePiecesDict[Layouts.HomeSceneName].Find(p => p.Name == "Sofa");
            Assert.Equal(3f, saved.Position.X, 3);
            Assert.Equal(-1f, saved.FlipX);
            Click("DoneButton");
            // A piece saved with a name that no prefab has is passed over at load.
            GameData.FurnitureData.FurniturePiecesDict[Layouts.HomeSceneName].Insert(0, new FurnitureData.FurniturePieceData { Name = "" });
            // After the reload, Movable returns the first MovableObject whose parent's name starts
            // with Sofa, so these asserts read the piece rebuilt from the saved data.
            SaveAndPlayAgain();
            Assert.Equal(3f, Movable("Sofa").ObjectPosition.x, 3);
            Assert.Equal(-1f, Movable("Sofa").FlipX);
            Assert.Empty(UnityHost.Exceptions);
        }
            /// <summary>
            /// Assigning Slider.value with no frame after it must be enough for the picker to
            /// react, because the asserts that follow read colours and prices at once; if Find
            /// gives null, the GetComponent call throws.
            /// </summary>
            static void SetSlider(string name, float value)
        {
            GameObject.Find(name).GetComponent<Slider>().value = value;
        }

        [Fact]
        public void AWallsColourFollowsThePickerDenyRestoresItAndApplySavesItInTheRoomsData()
        {
            Play();
            Frames();
            Click("ColorModeButton");
            var wall = Rooms.StartCentralRoom.BackWall;
            Press(wall.gameObject);
            Frames();
            // The picker opens on the wall's current white, which is any hue with saturation 0 and
            // value 1, so those are the values the two sliders read.
            Assert.Equal(GameStateManager.States.ColorEditExact, GameStateManager.Instance.State);
            Assert.Equal(1f, GameObject.Find("LightSlider").GetComponent<Slider>().value, 3);
            Assert.Equal(0f, GameObject.Find("SaturationSlider").GetComponent<Slider>().value, 3);

            SetSlider("HueSlider", 0.5f);
            SetSlider("SaturationSlider", 1f);
            // The wall follows each slider change before any apply: hue 0.5 with full saturation
            // and full value is cyan, RGB (0, 1, 1).
            Assert.Equal(Color.HSVToRGB(0.5f, 1f, 1f), wall.Color);
            // Deny puts back the colour the wall had when it was pressed and returns to ColorEdit,
            // not to Play.
            Click("ColorDenyButton");
            Assert.Equal(Color.white, wall.Color);
            Assert.Equal(GameStateManager.States.ColorEdit, GameStateManager.Instance.State);

            MasterOfCoin.Instance.Value.AddValue(100);
            Frames();
            Press(wall.gameObject);
            Frames();
            SetSlider("HueSlider", 0.5f);
            SetSlider("SaturationSlider", 1f);
            SetSlider("LightSlider", 0.8f);
            Click("ColorApplyButton");
            // Here the light slider is set as well, so the applied colour is HSV (0.5, 1, 0.8),
            // which is RGB (0, 0.8, 0.8).
            var cyan = Color.HSVToRGB(0.5f, 1f, 0.8f);
            Assert.Equal(cyan, wall.Color);
            // The saved colour is cast to Color for the comparison; the pattern index stays 0
            // because only the colour changed.
            Assert.Equal(cyan, (Color)GameData.RoomsData.CentralRoomData.BackWallColor);
            Assert.Equal(0, GameData.RoomsData.CentralRoomData.BackWallPatternIndex);
            // The left side wall's Back renderer takes the back wall's hue and saturation but a
            // value of 0.75, not 0.8; the window test shows the same step from 0.8 to 0.75.
            Assert.Equal(Color.HSVToRGB(0.5f, 1f, 0.75f), wall.LeftWall.transform.Find("Body/Back").GetComponent<SpriteRenderer>().color);
            Assert.Empty(UnityHost.Exceptions);
        }
            /// <summary>
            /// Returns null when GameObject.Find finds nothing, so the asserts can check that a
            /// label is hidden as well as what it reads.
            /// </summary>
            static string Text(string name)
        {
            var go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<Text>().text;
        }

        [Fact]
        public void PatternsStepWithTheirPricesTheColourFeeShowsAndRevertsAndTheEndTakesTheTotal()
        {
            Play();
            MasterOfCoin.Instance.Value.AddValue(200);
            Frames();
            Click("ColorModeButton");
            var floor = Rooms.StartCentralRoom.Floor;
            Press(floor.gameObject);
            Frames();
            // At pattern 0 there is no previous pattern, so the Prev button and the pattern price
            // are hidden; with no change made yet, the total reads 0@.
            Assert.Null(GameObject.Find("PrevPatternButton"));
            Assert.Null(Text("PatternPriceText"));
            Assert.Equal("0@", Text("ColorTotalText"));

            Click("NextPatternButton");
            Assert.Equal(1, floor.PatternIndex);
            Assert.Same(PatternChanger.Instance.Patterns[1].Sprite, floor.Sprite);
            // Pattern 1 costs 100, and the total is that price alone until the colour changes.
            Assert.Equal("100@", Text("PatternPriceText"));
            Assert.Equal("100@", Text("ColorTotalText"));
            SetSlider("HueSlider", 0.3f);
            SetSlider("SaturationSlider", 0.5f);
            // A colour change adds its own fee, 30 for hue 0.3 and saturation 0.5, so the total
            // becomes 100 + 30 = 130.
            Assert.Equal("30@", Text("ColorPriceText"));
            Assert.Equal("130@", Text("ColorTotalText"));
            // Revert undoes only the colour: the floor turns white again, the colour price is
            // hidden and the total falls back to 100, while pattern 1 stays.
            Click("ColorRevertButton");
            Assert.Equal(Color.white, floor.Color);
            Assert.Null(Text("ColorPriceText"));
            Assert.Equal("100@", Text("ColorTotalText"));

            Click("ColorApplyButton");
            // Apply takes the total of 100 from the 200 that were given, leaving 100, and
            // StableData and the coin display show the same 100.
            Assert.Equal(100, (int)MasterOfCoin.Instance.Value);
            Assert.Equal(100, StableData.CurrentCoinNumber);
            Assert.Equal("100", CoinDisplay.Instance.Text.text);
            Assert.Equal(1, GameData.RoomsData.CentralRoomData.FloorPatternIndex);
            Click("DoneButton");
            SaveAndPlayAgain();
            // The balance is still 100 after the reload, so the charge was saved.
            Assert.Equal(100, (int)MasterOfCoin.Instance.Value);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheRoomBuilderBuildsARoomForItsPriceAndItComesBackAtLoad()
        {
            Play();
            var camera = Camera.main.GetComponent<Assets.Plugins.RichUnity.Cameras.SmoothPanningCamera>();
            float lower = camera.LowerBorder.x;
            MasterOfCoin.Instance.Value.AddValue(1000);
            Frames();
            Click("MoveModeButton");
            Press(GameObject.Find("BuildLeftButton"));
            Frames(5);
            // Five frames after the build button is pressed, the confirmation shows a price of
            // 500.
            Assert.Equal("500@", Text("BuildPriceText"));
            Click("BuildYesButton");

            // Of the 1000 given, 500 remain after the charge. The new room is the second on the
            // left, at index -2, with its back wall at x -60, and the camera's lower border has
            // moved 30 further left.
            Assert.Equal(2, Rooms.LeftRoomsNumber);
            Assert.Equal(-60f, Rooms.CurrentBackWallLeft.transform.position.x);
            Assert.Equal(-2, Rooms.CurrentBackWallLeft.RoomIndex);
            Assert.Equal(lower - 30f, camera.LowerBorder.x);
            Assert.Equal(500, (int)MasterOfCoin.Instance.Value);
            Assert.Equal(2, GameData.RoomsData.LeftRoomDataList.Count);
            Assert.Null(SelectedManager.Instance.Selected);
            // After ten more frames the confirmation button can no longer be found.
            Frames(10);
            Assert.Null(GameObject.Find("BuildYesButton"));

            Click("DoneButton");
            SaveAndPlayAgain();
            // The same room count, wall position and camera border come back after the reload, so
            // all three follow from the saved data.
            Assert.Equal(2, Rooms.LeftRoomsNumber);
            Assert.Equal(-60f, Rooms.CurrentBackWallLeft.transform.position.x);
            Assert.Equal(lower - 30f, Camera.main.GetComponent<Assets.Plugins.RichUnity.Cameras.SmoothPanningCamera>().LowerBorder.x);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AWindowOverASlotOpensTheBackWallAndTheSideWallsFollowItsLook()
        {
            Play();
            var data = GameData.RoomsData.CentralRoomData;
            // The colour and the pattern are set in the data before the reload, so the back wall
            // gets them at load and not through the picker.
            data.BackWallColor.Set(new Color(0.8f, 0.4f, 0.4f));
            data.BackWallPatternIndex = 2;
            SaveAndPlayAgain();
            Frames();
            var wall = Rooms.StartCentralRoom.BackWall;
            Assert.Equal("001", wall.spriteMeshRenderer.name);

            Click("MoveModeButton");
            Press(Body("Window"));
            Frames();
            // One step of the window to the left swaps the wall from the mesh named 001 to the one
            // named 010 and hides the old mesh; the new mesh must carry the saved colour and
            // pattern 2's sprite.
            Press(ObjectMover.Instance.LeftButton);
            Frames();
            Assert.Equal("010", wall.spriteMeshRenderer.name);
            Assert.False(wall.transform.Find("Meshes/001").gameObject.activeSelf);
            Assert.Equal(new Color(0.8f, 0.4f, 0.4f), wall.spriteMeshRenderer.Color);
            Assert.Same(PatternChanger.Instance.Patterns[2].Sprite, wall.Sprite);
            var side = wall.RightWall.transform.Find("Body/Front").GetComponent<SpriteRenderer>();
            // The right side wall's Front renderer takes the back wall's sprite. The colour (0.8,
            // 0.4, 0.4) is HSV (0, 0.5, 0.8), so the side wall shows hue 0 and saturation 0.5 with
            // a value of 0.75.
            Assert.Same(wall.Sprite, side.sprite);
            Assert.Equal(Color.HSVToRGB(0, 0.5f, 0.75f), side.color);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheAppearanceEditorPricesEachChangeDenyRestoresAndApplyChargesAndSaves()
        {
            var pony = Play();
            Frames();
            var hair = pony.GetHairBundle();
            var hairColor = hair.Color;
            Click("AppearanceEditButton");
            // The edit button opens the editor on the pony just played, and at hairstyle 0 no Prev
            // button is shown.
            Assert.Equal(GameStateManager.States.PonyAppereanceEdit, GameStateManager.Instance.State);
            Assert.Same(pony, PonyAppereanceEditor.Instance.Pony);
            Assert.Null(GameObject.Find("PrevHairButton"));
            Click("NextHairButton");
            Click("NextHatButton");
            Assert.Equal("50@", Text("HairPriceText"));
            Assert.Equal("100@", Text("HatPriceText"));
            Assert.Same(AppearanceManager.Instance.Hats[0].HatSprite, pony.body.Hat.sprite);
            SetSlider("HueSlider", 0.1f);
            SetSlider("SaturationSlider", 0.9f);
            Assert.Equal("50@", Text("HairColorPriceText"));
            // Hair 50, plus hat 100, plus hair colour 50 gives the total of 200.
            Assert.Equal("200@", Text("AppearanceTotalText"));
            // Apply cannot be pressed at this total. The second round leaves 300 - 200 = 100 after
            // the same changes, so the balance here is 0.
            Assert.False(GameObject.Find("AppearanceApplyButton").GetComponent<Button>().interactable);
            // Deny restores the hair colour, hides the hat, puts hairstyle 0's sprite back on
            // renderer 1 and returns to Play.
            Click("AppearanceDenyButton");
            Assert.Equal(hairColor, hair.Color);
            Assert.False(pony.body.Hat.gameObject.activeSelf);
            Assert.Same(AppearanceManager.Instance.Hairstyles[0].HairStyleSprites[1], hair.SpriteRenderers[1].sprite);
            Assert.Equal(GameStateManager.States.Play, GameStateManager.Instance.State);

            MasterOfCoin.Instance.Value.AddValue(300);
            Frames();
            Click("AppearanceEditButton");
            Click("NextHairButton");
            Click("NextHatButton");
            SetSlider("HueSlider", 0.1f);
            SetSlider("SaturationSlider", 0.9f);
            // The colour is read before apply, because apply must keep it and save it into
            // ponyData.
            var newColor = hair.Color;
            Click("AppearanceApplyButton");
            Assert.Equal(100, (int)MasterOfCoin.Instance.Value);
            // The saved indices are hairstyle 1 and hat 0, each one Next press on from where the
            // pony started.
            Assert.Equal(1, pony.ponyData.HairstyleIndex);
            Assert.Equal(0, pony.ponyData.HatIndex);
            Assert.Equal(newColor, (Color)pony.ponyData.HairColor);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void OneObjectIsSelectedAtATimeABackgroundClickClearsItAndTheStatesDriveTheScene()
        {
            Play();
            Frames();
            var sofa = Body("Sofa").GetComponent<SelectableObjectEvent>();
            // In Play, time runs at scale 1 and the sofa's SelectableObjectEvent is disabled; Move
            // mode stops time at 0, enables it, hides the colour mode button and shows Done.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(sofa.enabled);
            Click("MoveModeButton");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(sofa.enabled);
            Assert.Null(GameObject.Find("ColorModeButton"));
            Assert.NotNull(GameObject.Find("DoneButton"));

            var build = GameObject.Find("BuildLeftButton");
            Press(build);
            // Selecting the sofa after the build button replaces the build button as the
            // selection, and selecting a piece also makes it the ObjectMover's object to move.
            Assert.Same(build.GetComponent<SelectableObject>(), SelectedManager.Instance.Selected);
            Press(sofa.gameObject);
            Assert.Same(sofa, SelectedManager.Instance.Selected);
            Assert.NotNull(ObjectMover.Instance.ObjectToMove);
            Frames();
            // A press on SelectionBackground clears both the selection and the object to move.
            Press(GameObject.Find("SelectionBackground"));
            Assert.Null(SelectedManager.Instance.Selected);
            Assert.Null(ObjectMover.Instance.ObjectToMove);

            Frames();
            Click("DoneButton");
            // Done brings the time scale back to 1, disables the sofa's selection again and swaps
            // the build button back for the colour mode button.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(sofa.enabled);
            Assert.Null(GameObject.Find("BuildLeftButton"));
            Assert.NotNull(GameObject.Find("ColorModeButton"));
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
