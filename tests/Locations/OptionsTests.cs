/*
 * Works the options window from the home scene and from the main menu. The language, sound and
 * music buttons must relabel themselves, and how-to-play must close the window and start the
 * tutorial. On the main menu the settings must survive a new run, and reset must become available
 * once a save exists. Both tests set the language back to English in finally. The language manager
 * keeps its language across host resets, so a failed assert would otherwise leave later tests in
 * Russian.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Tutorial;
using Host;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Locations
{
    public class OptionsTests : Game
    {
        static string Label(string button)
        {
            return GameObject.Find(button).GetComponent<Text>().text;
        }

        [Fact]
        public void OptionsRelabelInEachLanguageToggleSoundAndMusicAndStartTheTutorial()
        {
            try
            {
                Play();
                Program.Click("OptionsButton");
                Program.Run(1f);
                // Opening the options window pauses the game by setting the time scale to 0.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("Language: EN", Label("LanguageButton"));
                Assert.Equal("Sound: On", Label("SoundButton"));
                Assert.Equal("Music: On", Label("MusicButton"));
                Assert.Equal("How to play", Label("HowToPlayButton"));

                // Each language click moves EN to RU and back. The labels change at once, with no
                // frames run in between.
                Program.Click("LanguageButton");
                Assert.Equal("ru", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
                Assert.Equal("Язык: RU", Label("LanguageButton"));
                Assert.Equal("Как играть", Label("HowToPlayButton"));
                Program.Click("SoundButton");
                Assert.False(AudioManager.Instance.SoundOn);
                Assert.Equal("Звук: Выкл", Label("SoundButton"));
                Program.Click("MusicButton");
                Assert.True(AudioManager.Instance.MusicSource.mute);
                Assert.Equal("Музыка: Выкл", Label("MusicButton"));
                // Going back to English must keep music off and only relabel it. This shows the
                // setting is kept apart from the label text.
                Program.Click("LanguageButton");
                Assert.Equal("Music: Off", Label("MusicButton"));

                Program.Click("HowToPlayButton");
                Program.Run(1f);
                // How-to-play brings the time scale back to 1, removes the options window and
                // shows the first tutorial window.
                Assert.Equal(1f, Time.timeScale);
                Assert.Null(GameObject.Find("OptionsWindow"));
                Assert.NotNull(GameObject.Find("TutorialNextButton_0"));
                Assert.True(TutorialController.Instance.GetComponent<Image>().enabled);
                Assert.Empty(UnityHost.Exceptions);
            }
            finally
            {
                LanguageManager.Instance.ChangeLanguage("en");
            }
        }

        [Fact]
        public void MainMenuKeepsTheSettingsResetsTheSaveAndOpensTheLink()
        {
            try
            {
                UnityHost.LoadScene(Layouts.MainMenuScene);
                Program.Run(0.5f);
                Program.Click("OptionsButton");
                Program.Run(1f);
                // Nothing has been saved yet, so reset is not available; after the run below
                // saves, it becomes so.
                Assert.False(GameObject.Find("ResetGameButton").GetComponent<Button>().interactable);
                Program.Click("LinkButton");
                // The opened address is checked through the host's list of opened URLs.
                Assert.Contains(Layouts.LinkAddress, UnityHost.OpenedUrls);
                Program.Click("LanguageButton");
                Program.Click("SoundButton");
                Program.Click("CloseOptionsButton");
                Play();

                // A new run: the language manager starts in English again.
                DataSaveManager.Instance.Save();
                // Reset and RegisterAll stand for a restart. Forcing English afterwards means the
                // Russian checked below can only come from the saved settings.
                UnityHost.Reset();
                Layouts.RegisterAll();
                LanguageManager.Instance.ChangeLanguage("en");
                UnityHost.LoadScene(Layouts.MainMenuScene);
                Program.Run(0.5f);
                Program.Click("OptionsButton");
                Program.Run(1f);
                Assert.Equal("ru", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
                Assert.False(AudioManager.Instance.SoundOn);
                Assert.Equal("Звук: Выкл", Label("SoundButton"));
                Program.Click("LanguageButton");
                Assert.Equal("Language: EN", Label("LanguageButton"));
                var reset = GameObject.Find("ResetGameButton").GetComponent<Button>();
                Assert.True(reset.interactable);

                // Reset disables its own button. Play must then lead to pony creation, since no
                // saved pony remains.
                Program.Click("ResetGameButton");
                Assert.False(reset.interactable);
                Program.Click("CloseOptionsButton");
                Program.Click("PlayButton");
                Assert.True(Program.RunUntil(() => Program.SceneName == Layouts.PonyCreationScene, 5f));
                Assert.Empty(UnityHost.Exceptions);
            }
            finally
            {
                LanguageManager.Instance.ChangeLanguage("en");
            }
        }
    }
}
