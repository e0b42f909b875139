/*
 * Toggles mute on the music source and labels the button with the music state as localized On or
 * Off.
 */
using Assets.Plugins.RichUnity.Audio;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.OptionsButtons
{
	public class ChangeMusicButton : LocalizedTextButton
	{
		private AudioManager audioManager;

		public override void Awake()
		{
			base.Awake();

			audioManager = AudioManager.Instance;
		}

		protected override void OnClick()
		{
			audioManager.MusicSource.mute = !audioManager.MusicSource.mute;
			// Changing mute raises no language event, so the label is refreshed directly.
			OnChangeLanguage(LanguageManager);
		}

		protected override void OnChangeLanguage(LanguageManager languageManager)
		{
			var statusString = audioManager.MusicSource.mute ? languageManager.GetTextValue("Options.Off") : languageManager.GetTextValue("Options.On");
			Text.text = languageManager.GetTextValue("Options.Music") + ": " + statusString;
		}
	}
}
