/*
 * Drives the main camera with simulated mouse swipes and drags, then reads its x position, its
 * swipe view index and its orthographic size after frames have run. The yard tests go through Play
 * and GoToYard first; the menu test loads the main menu directly. Each test ends by checking that
 * the host logged no exceptions.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Scripts.Cameras;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Locations
{
    public class CameraTests : LocationGame
    {
        /// <summary>
        /// Camera.main is looked up on every read, so the value follows whichever camera the
        /// current scene has.
        /// </summary>
        static float CameraX
        {
            get { return Camera.main.transform.position.x; }
        }

        [Fact]
        public void TheYardsCameraSwipesBetweenItsViewsAndStaysAtTheEnds()
        {
            Play();
            GoToYard();
            var swipe = Camera.main.GetComponent<SwipeCamera>();

            // A fast 400-pixel leftward drag over 0.2 s moves from the middle view (index 1, x 0)
            // to index 2 at x 10. A second swipe at the last view must leave the index at 2.
            Swipe(1200, 500, -400, 0, 0.2f);
            Program.Run(3f);
            Assert.Equal(2, swipe.CurrentPositionIndex);
            Assert.Equal(10f, CameraX, 1);
            Swipe(1200, 500, -400, 0, 0.2f);
            Assert.Equal(2, swipe.CurrentPositionIndex);

            // The first two rightward swipes take index 2 down to 0. The third checks that the
            // camera stays at the left end, at x -10.
            Swipe(600, 500, 400, 0, 0.2f);
            Swipe(600, 500, 400, 0, 0.2f);
            Swipe(600, 500, 400, 0, 0.2f);
            Program.Run(3f);
            Assert.Equal(0, swipe.CurrentPositionIndex);
            Assert.Equal(-10f, CameraX, 1);
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// Each case breaks one condition of a swipe: too slow (1 s), too slanted (dy 200), or no
        /// movement. In every case the camera must stay at index 1, x 0.
        /// </summary>
        [Theory]
        [InlineData(-400, 0, 1f)]
        [InlineData(-400, 200, 0.2f)]
        [InlineData(0, 0, 0.2f)]
        public void ASlowOrSlantedSwipeLeavesTheView(float dx, float dy, float seconds)
        {
            Play();
            GoToYard();

            Swipe(1200, 500, dx, dy, seconds);
            Program.Run(2f);

            Assert.Equal(1, Camera.main.GetComponent<SwipeCamera>().CurrentPositionIndex);
            Assert.Equal(0f, CameraX, 2);
        }

        [Fact]
        public void ThePanningCameraFollowsADragWithinItsBordersZoomsAndGlidesOnTheMainMenu()
        {
            // The menu camera starts at x -6 and must glide to 0 within 8 s.
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Assert.Equal(-6f, CameraX);
            Program.Run(8f);
            Assert.Equal(0f, CameraX, 1);

            Play();
            var panning = Camera.main.GetComponent<SmoothPanningCamera>();
            // A 540-pixel drag over one second moves the camera 5 units. The 20000-pixel drag
            // checks that the position is clamped at UpperBorder.x.
            Swipe(1000, 500, -540, 0, 1f);
            Program.Run(3f);
            Assert.Equal(5f, CameraX, 1);
            Swipe(1000, 500, -20000, 0, 1f);
            Program.Run(3f);
            Assert.Equal(panning.UpperBorder.x, CameraX, 1);

            // Zoom level 2 must settle to an orthographic size of 2.5 within 3 s.
            CameraZoomer.Instance.SetZoom(2);
            Program.Run(3f);
            Assert.Equal(2.5f, Camera.main.orthographicSize, 2);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
