/*
 * Starts the tutorial from the options and resumes the paused game. The button is enabled only
 * while at least one pony exists; otherwise its font switches to the inactive style. The label is
 * set in Start and on each language change.
 */
using Ponies;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Tutorial;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.UI;

using Assets.Plugins.RichUnity.Save;

namespace Assets.Scripts.UI.OptionsButtons
{
    public class HowToPlayButton : LocalizedTextButton
    {
        public override void Awake()
        {
            base.Awake();
        }

        public void Start()
        {
            OnChangeLanguage(LanguageManager);
            UpdateButton();
        }

        public void OnEnable()
        {
            UpdateButton();
        }

        /// <summary>
        /// Checks the pony count again. It runs on start and on each enable, so the state follows
        /// ponies added or removed while the button was hidden.
        /// </summary>
        public void UpdateButton()
        {
            if (PoniesManager.Instance.Ponies.Count > 0)
            {
                GetComponent<TextFontSwitcher>().SetFont(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                GetComponent<TextFontSwitcher>().SetFont(true);
                GetComponent<Button>().interactable = false;
            }
        }

        /// <summary>
        /// Begins the tutorial and then resumes the game, so the tutorial plays out while the game
        /// runs.
        /// </summary>
        public void BeginTutorial()
        {
            TutorialController.Instance.BeginTutorial();
            GamePauser.Instance.Resume();
        }

        protected override void OnClick()
        {
            OnChangeLanguage(LanguageManager);
            BeginTutorial();
        }

        protected override void OnChangeLanguage(LanguageManager languageManager)
        {
            Text.text = languageManager.GetTextValue("Tutorial.HowToPlay");
        }
    }
}
