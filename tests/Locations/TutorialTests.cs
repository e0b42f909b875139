/*
 * Steps through the tutorial windows with their next and skip buttons. It checks which window is
 * shown, whether the controller's blocking image is enabled, and StableData.TutorialShowed. That
 * flag is set only by the last window's skip button, and it keeps the tutorial hidden after a
 * reload.
 */
using Assets.Scripts.Tutorial;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Locations
{
    public class TutorialTests : Game
    {
        /// <summary>
        /// The named outer object stays findable; only its inner "Window" child is switched on and
        /// off.
        /// </summary>
        static bool Shown(string window)
        {
            return GameObject.Find("TutorialWindow_" + window).transform.Find("Window").gameObject.activeSelf;
        }

        static void ClickAndWait(string button)
        {
            Program.Click(button);
            Program.Run(1f);
        }

        [Fact]
        public void TheTutorialShowsItsWindowsInTurnUntilFinishedOnce()
        {
            var pony = Play();
            Assert.True(Shown("0"));
            Assert.True(TutorialController.Instance.GetComponent<Image>().enabled);

            // Moving to window 1 also selects the pony's portrait and opens the HUD panel.
            ClickAndWait("TutorialNextButton_0");
            Assert.False(Shown("0"));
            Assert.True(Shown("1"));
            Assert.True(pony.PonyPortrate.GetComponent<Toggle>().isOn);
            Assert.True(GameObject.Find("PonyHud").transform.Find("Panel").gameObject.activeSelf);
            ClickAndWait("TutorialNextButton_1");
            ClickAndWait("TutorialNextButton_2");
            Assert.True(Shown("Last"));
            // Reaching the last window does not yet count as finishing the tutorial.
            Assert.False(StableData.TutorialShowed);

            ClickAndWait("TutorialSkipButton_Last");
            Assert.False(Shown("Last"));
            Assert.True(StableData.TutorialShowed);
            Assert.False(TutorialController.Instance.GetComponent<Image>().enabled);

            SaveAndPlayAgain();
            Assert.False(Shown("0"));
            Assert.False(TutorialController.Instance.GetComponent<Image>().enabled);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void SkipLeadsToTheLastWindowAndOnlyItsSkipFinishes()
        {
            Play();
            // Skip on the first window jumps straight to the last one without finishing.
            ClickAndWait("TutorialSkipButton_0");
            Assert.False(Shown("0"));
            Assert.False(Shown("1"));
            Assert.True(Shown("Last"));
            Assert.False(StableData.TutorialShowed);

            ClickAndWait("TutorialSkipButton_Last");
            Assert.True(StableData.TutorialShowed);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
