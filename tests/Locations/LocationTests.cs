/*
 * Moves between HomeScene and the yard through doors and the location buttons, and checks what
 * carries over. A pony sent through a door action must show up in the yard, the camera's swiped
 * position must survive a save and reload, and an item placed at home must stay there. Each scene
 * change is waited for with RunUntil, then one more second so the new scene can settle.
 */
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Locations
{
    public class LocationTests : LocationGame
    {
        [Fact]
        public void ADoorTakesThePlayerToTheYardWhereASentPonyAppearsAndTheCameraIsKept()
        {
            var pony = Play();
            Program.Run(0.5f);
            // Sending the pony through the door hides its body and sets its location to the yard.
            // Its portrait then shows the location icon while the pony is away.
            SitOn(pony, GameObject.Find("YardDoorAction").GetComponent<ChangeLocationAction>());
            Program.Run(0.2f);
            Assert.False(pony.EnableBody);
            Assert.Equal(Layouts.YardScene, pony.ponyData.Location);
            Assert.True(pony.PonyPortrate.LocationIcon.activeSelf);

            ClickObject("YardDoor");
            // From home only the right button exists, since the yard is the only other way.
            Assert.NotNull(GameObject.Find("LocationRightButton"));
            Assert.Null(GameObject.Find("LocationLeftButton"));
            Program.Click("LocationRightButton");
            // The loading screen must be up right after the click, before the scene has changed.
            Assert.True(LocationChangeManager.Instance.LoadingScreenBackground.ShownObject.activeSelf);
            Assert.True(Program.RunUntil(() => Program.SceneName == Layouts.YardScene, 5f));
            Program.Run(1f);

            Assert.True(pony.EnableBody);
            // In the yard the sent pony stands at x -10, and the camera starts on the middle view
            // at x 0.
            Assert.Equal(-10f, pony.Position.x, 2);
            Assert.False(pony.PonyPortrate.LocationIcon.activeSelf);
            Assert.Equal(0f, Camera.main.transform.position.x, 2);
            Assert.False(LocationChangeManager.Instance.LoadingScreenBackground.ShownObject.activeSelf);

            // Moves the camera to x 10 before saving. The reload must then restore it at 10, and a
            // rightward swipe takes it back to 0.
            Swipe(1200, 500, -400, 0, 0.2f);
            Program.Run(3f);
            var loaded = SaveAndPlayAgain();

            Assert.Equal(Layouts.YardScene, Program.SceneName);
            Assert.True(loaded.EnableBody);
            Assert.Equal(10f, Camera.main.transform.position.x, 1);
            Swipe(600, 500, 400, 0, 0.2f);
            Program.Run(3f);
            Assert.Equal(0f, Camera.main.transform.position.x, 1);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void HomeScenesItemsStayHomeWhenTheYardIsFirstVisited()
        {
            Play();
            // The apple is created under PlayItemsManager and registered with it. It must be gone
            // from the manager in the yard and be the only item again back home.
            var apple = Object.Instantiate(Layouts.ItemPrefabs["Apple"], PlayItemsManager.Instance.transform);
            PlayItemsManager.Instance.AddPlayItem(apple.GetComponent<PlayItem>());
            GoToYard();
            Assert.Empty(PlayItemsManager.Instance.GetComponentsInChildren<PlayItem>());

            ClickObject("HomeDoor");
            Program.Click("LocationLeftButton");
            Program.RunUntil(() => Program.SceneName == Layouts.HomeSceneName, 5f);
            Program.Run(1f);
            Assert.Equal("Apple(Clone)", Assert.Single(PlayItemsManager.Instance.GetComponentsInChildren<PlayItem>()).name);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
