using System.Collections.Generic;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;

namespace Ponies
{
    /// <summary>
    /// The talk window: opened for one pony, it lays out one button per phrase of the pony's
    /// dialog tree, and a pressed phrase goes to that tree, which answers in the pony's bubble.
    /// </summary>
    public class PonyDialogWindowUI : MonoBehaviour
    {
        public static PonyDialogWindowUI instance;

        /// <summary>
        /// The pony being talked to; null while the window is closed.
        /// </summary>
        public Pony pony;

        // For showing and hiding
        public Lerper Lerper;
        public PlayerPhraseButtonUI PhraseButtonPrefab;
        public RectTransform PhraseButtonsTransform;
        // Distance between two phrase buttons, top to bottom
        public float PhraseButtonsOffsetY;

        private List<PlayerPhraseButtonUI> phraseButtons = new List<PlayerPhraseButtonUI>();

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void StartDialog(Pony pony)
        {
            // A dialog with another pony is closed first, so only this pony's phrases show.
            EndDialog();
            this.pony = pony;
            // Shown first, so the buttons made below wake up inside an active window.
            Lerper.Increase();

            var keys = pony.dialogTree.GetKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                var phraseButton = Instantiate(PhraseButtonPrefab, PhraseButtonsTransform);
                phraseButton.phraseKey = keys[i];
                phraseButton.UpdateText();
                // A column from the top; each button eases into its place.
                phraseButton.targetPosition = new Vector2(0, -i * PhraseButtonsOffsetY);
                phraseButtons.Add(phraseButton);
            }
        }

        public void SayPhraseToPony(string key)
        {
            if (pony != null)
            {
                pony.dialogTree.EnterPhrase(key);
            }
        }

        /// <summary>
        /// Does nothing when no dialog is open.
        /// </summary>
        public void EndDialog()
        {
            foreach (var phraseButton in phraseButtons)
            {
                Destroy(phraseButton.gameObject);
            }
            phraseButtons.Clear();

            if (pony != null)
            {
                pony = null;
                Lerper.Decrease();
            }
        }
    }
}
