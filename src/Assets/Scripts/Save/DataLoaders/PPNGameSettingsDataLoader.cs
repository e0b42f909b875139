/*
 * Applies language, sound and music settings from PlayerPrefs to LanguageManager and AudioManager,
 * and writes the managers' current state back. No data object is involved: LoadData returns null,
 * and SaveData ignores its argument and reads the managers instead.
 */
using System;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.Save.DataLoaders;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.Save.DataLoaders {
	[Serializable]
	public class PPNGameSettingsDataLoader : DataLoader<IData> {

        /// <summary>
        /// PlayerPrefs keys for the three settings; sound is stored as 1 for on, and music as 0 for
        /// muted.
        /// </summary>
        public static string Sound = "sound";
        public static string Music = "music";
	    public static string LanguageCode = "language_code";

        public override IData LoadData()
        {
            // Language: a stored code wins; otherwise the device culture is used if
            // LanguageManager supports it, and if not the current language stays.
            LanguageManager.SetDontDestroyOnLoad();
            var manager = LanguageManager.Instance;

            var languageCodeFound = PlayerPrefs.HasKey(LanguageCode);
            if (languageCodeFound)
            {
                manager.ChangeLanguage(PlayerPrefs.GetString(LanguageCode));
            }
            else
            {
                var smartCultureInfo = manager.GetDeviceCultureIfSupported();
                if (smartCultureInfo != null)
                    manager.ChangeLanguage(smartCultureInfo);
            }

            var audioManager = AudioManager.Instance;
            // Missing keys default to sound on and music unmuted.
            if (PlayerPrefs.HasKey(Sound))
            {
                audioManager.SoundOn = PlayerPrefs.GetInt(Sound) == 1;
            }
            else
            {
                audioManager.SoundOn = true;
            }

            if (PlayerPrefs.HasKey(Music))
            {
                audioManager.MusicSource.mute = PlayerPrefs.GetInt(Music) == 0;
            }
            else
            {
                audioManager.MusicSource.mute = false;
            }

	        // Save is called only when no language code was stored, so this first load gives the
	        // chosen language and the defaults their keys.
	        if (languageCodeFound == false)
	            Save();

            return null;
        }

        public override void SaveData(IData data)
        {
            var manager = LanguageManager.Instance;
            PlayerPrefs.SetString(LanguageCode, manager.CurrentlyLoadedCulture.languageCode);

            var audioManager = AudioManager.Instance;
            PlayerPrefs.SetInt(Sound, audioManager.SoundOn ? 1 : 0);
            PlayerPrefs.SetInt(Music, audioManager.MusicSource.mute ? 0 : 1);
            // PlayerPrefs.Save writes the changed keys out immediately.
            PlayerPrefs.Save();
        }
	}
}
