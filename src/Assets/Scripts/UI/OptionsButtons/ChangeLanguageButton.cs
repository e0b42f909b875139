/*
 * Cycles the game language through the supported ones on each click. It labels itself with the
 * localized word for language and the abbreviation of the current one.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.RichUnity.Audio;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.OptionsButtons
{
	public class ChangeLanguageButton : LocalizedTextButton
	{
		private List<SmartCultureInfo> languages;
		private int currentLanguageIndex;

		public override void Awake()
		{
			base.Awake();

			languages = LanguageManager.GetSupportedLanguages();
			// Position of the loaded language in the supported list, matched by language code. It
			// is -1 if absent, and then the first click selects index 0.
			currentLanguageIndex = languages.FindIndex(language => language.languageCode.Equals(LanguageManager.CurrentlyLoadedCulture.languageCode));
		}

		protected override void OnClick()
		{
			// Wraps to the first language after the last: with three languages, index 2 becomes 0.
			// The label then updates through the language change event.
			currentLanguageIndex++;
			if (currentLanguageIndex == languages.Count)
				currentLanguageIndex = 0;

			LanguageManager.ChangeLanguage(languages[currentLanguageIndex]);
		}

		protected override void OnChangeLanguage(LanguageManager languageManager)
		{
			Text.text = languageManager.GetTextValue("Options.Language") + ": " + languageManager.GetTextValue("Options.LanguageAbbreviation");
		}
	}
}
