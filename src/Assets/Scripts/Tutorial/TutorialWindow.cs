/*
 * Hides its window through the Lerper when its next or skip button is clicked; TutorialController
 * adds its own listeners to the same buttons to show the next or final window.
 */
using Assets.Plugins.RichUnity.Lerps;
using Ponies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tutorial
{
    // Class which controls tutorial window
    public class TutorialWindow : MonoBehaviour
    {
        // For showing and hiding
        public Lerper Lerper;
        public Button NextWindowButton;
        public Button SkipButton;
        public bool RequirePonyHud;

        public void Awake()
        {
            if (NextWindowButton != null)
                NextWindowButton.onClick.AddListener(HideWindow);
            SkipButton.onClick.AddListener(HideWindow);
        }

        private void HideWindow()
        {
            Lerper.Decrease();
        }
    }
}
