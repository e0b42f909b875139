/*
 * Steps through tutorial windows shown and hidden by their Lerpers: next buttons advance, skip
 * buttons jump to the last window, whose skip button finishes. It starts on its own only while the
 * saved StableData says it was not shown; BeginTutorial can restart it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Ponies;

namespace Assets.Scripts.Tutorial
{
    // Class which controls tutorial
    public class TutorialController : MonoBehaviour
    {
        public TutorialWindow[] TutorialWindows;
        public TutorialWindow LastTutorialWindow;
        private int currentWindowIndex = -1;

        public static TutorialController Instance;

        private StableData stableData;

        public void Start()
        {
            Instance = this;

            stableData = DataSaveManager.Instance.GetData<StableData>();

            foreach (var item in TutorialWindows)
            {
                if (item.NextWindowButton != null)
                    item.NextWindowButton.onClick.AddListener(ShowNextWindow);
                item.SkipButton.onClick.AddListener(OnSkipButtonClick);
            }

            LastTutorialWindow.SkipButton.onClick.AddListener(FinishTutorial);

            if (!stableData.TutorialShowed)
                BeginTutorial();
        }

        public void BeginTutorial()
        {
            // On a restart, every child window is hidden and the index reset so ShowNextWindow
            // begins again at the first.
            if (currentWindowIndex != -1)
            {
                currentWindowIndex = -1;
                TutorialWindow[] windows = GetComponentsInChildren<TutorialWindow>();
                foreach (TutorialWindow window in windows)
                {
                    window.Lerper.Decrease();
                }
            }

            ShowNextWindow();
            // This Image stays enabled while the tutorial runs; FinishTutorial disables it.
            GetComponent<Image>().enabled = true;
        }

        private void FinishTutorial()
        {
            if(!stableData.TutorialShowed)
            {
                // This is the flag Start checks before beginning the tutorial.
                stableData.TutorialShowed = true;
            }
            GetComponent<Image>().enabled = false;
        }

        private void OnSkipButtonClick()
        {
            ShowLastTutorialWindow();
        }

        public void ShowLastTutorialWindow()
        {
            LastTutorialWindow.Lerper.Increase();
        }

        public void ShowNextWindow()
        {
            // Tutorial can be realized on array, but now it's like that
            currentWindowIndex++;
            // With 3 windows, indices 0 to 2 show windows, and the fourth call shows the last
            // window instead.
            if (currentWindowIndex <= TutorialWindows.Length - 1)
            {
                TutorialWindows[currentWindowIndex].Lerper.Increase();

                // For refreshing pony hud position
                if (TutorialWindows[currentWindowIndex].RequirePonyHud)
                {
                    Ponies.Pony pony = PoniesManager.Instance.Ponies[0];
                    // Setting isOn false then true leaves the toggle on and fires its change
                    // events; this needs at least one pony in PoniesManager.
                    pony.PonyPortrate.GetComponent<Toggle>().isOn = false;
                    pony.PonyPortrate.GetComponent<Toggle>().isOn = true;
                }
            }
            else
                ShowLastTutorialWindow();
        }
    }
}
