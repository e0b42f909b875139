/*
 * Lets the player delete the saved game. The button is enabled, with its normal font, only while a
 * saved game source exists. ResetGame removes that source and drops the pony creation scene name
 * from the loader. Clicking only refreshes the label; ResetGame is a separate public method the
 * click handler does not call.
 */
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.DataLoaders;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.UI;

namespace Assets.Scripts.UI.OptionsButtons
{
	public class ResetGameButton : LocalizedTextButton
	{
        private PPNGameDataLoader gameDataLoader;
        private TextFontSwitcher textFontSwitcher;

        public override void Awake()
        {
            base.Awake();
        }

        public void Start()
        {
            textFontSwitcher = GetComponent<TextFontSwitcher>();
            UpdateButton();
        }

        public void UpdateButton()
        {
            // Caches the loader that ResetGame uses, so UpdateButton must have run, as Start does,
            // before ResetGame is called.
            gameDataLoader = DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>();
            if (gameDataLoader.SourceExists)
            {
                textFontSwitcher.SetFont(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                textFontSwitcher.SetFont(true);
                GetComponent<Button>().interactable = false;
            }
        }

        public void ResetGame()
        {
            gameDataLoader.DeleteSource();
            DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>().RemoveSceneName("PonyCreation");
        }

        protected override void OnClick()
		{
			OnChangeLanguage(LanguageManager);
        }

		protected override void OnChangeLanguage(LanguageManager languageManager)
		{
			Text.text = languageManager.GetTextValue("Options.ResetGame");
		}
	}
}
