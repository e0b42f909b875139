/*
 * Toggles the sound flag on the audio manager and labels the button with the localized sound
 * state.
 */
using Assets.Plugins.RichUnity.Audio;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.OptionsButtons
{
	public class ChangeSoundButton : LocalizedTextButton
	{
		private AudioManager audioManager;

		public override void Awake()
		{
			base.Awake();

			audioManager = AudioManager.Instance;
		}

		protected override void OnClick()
		{
			audioManager.SoundOn = !audioManager.SoundOn;
			// Refreshes the label by hand, because toggling sound raises no language change.
			OnChangeLanguage(LanguageManager);
		}

		protected override void OnChangeLanguage(LanguageManager languageManager)
		{
			var statusString = audioManager.SoundOn ? languageManager.GetTextValue("Options.On") : languageManager.GetTextValue("Options.Off");
			Text.text = languageManager.GetTextValue("Options.Sound") + ": " + statusString;
		}
	}
}
