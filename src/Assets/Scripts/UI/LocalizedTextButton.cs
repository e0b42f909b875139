/*
 * Base for buttons with a localized label: it reads the Text and the language manager in Awake and
 * forwards clicks to OnClick. It calls OnChangeLanguage on each language change and on enable, so
 * the label follows the current language. A second class sends the main menu's play button either
 * into the saved game or to pony creation.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
	[RequireComponent(typeof(Button))]
	public abstract class LocalizedTextButton : MonoBehaviour
	{
		public Text Text { get; private set; }

		public LanguageManager LanguageManager { get; private set; }

		public virtual void Awake()
		{
			// The Text is looked up on the button's own object, not in its children.
			Text = GetComponent<Text>();
			LanguageManager = LanguageManager.Instance;
			LanguageManager.OnChangeLanguage += OnChangeLanguage;

			GetComponent<Button>().onClick.AddListener(OnClick);
		}

		public virtual void OnEnable()
		{
			OnChangeLanguage(LanguageManager);
		}

		public virtual void OnDestroy()
		{
			// Unsubscribes only while a manager instance still exists.
			if (LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		protected abstract void OnClick();

		protected abstract void OnChangeLanguage(LanguageManager languageManager);
	}

	public class MainMenuPlayButton : MonoBehaviour
	{
		public void Awake()
		{
			GetComponent<Button>().onClick.AddListener(ChangeLocation);
		}

		/// <summary>
		/// With a save present, the data is saved and then loaded for the home scene. The scene
		/// name stored in the game data is then opened without another save. With no save the
		/// player goes to the pony creation scene.
		/// </summary>
		private void ChangeLocation()
		{
			var ppnGameDataLoader = Assets.Plugins.RichUnity.Save.DataSaveManager.Instance.GetDataLoader<Save.DataLoaders.PPNGameDataLoader>();
			if (ppnGameDataLoader.SourceExists)
			{
				if (Assets.Plugins.RichUnity.Save.DataSaveManager.Instance != null)
				{
					Assets.Plugins.RichUnity.Save.DataSaveManager.Instance.Save();
					Assets.Plugins.RichUnity.Save.DataSaveManager.Instance.Load("HomeScene");
				}
					
				var ppnGameData = Assets.Plugins.RichUnity.Save.DataSaveManager.Instance.GetData<Save.Data.PPNGameData>();
				GetComponent<LocationChange.LocationChangeProxy>().ChangeLocationNoSave(ppnGameData.SceneData.SceneName);
			}
			else
				GetComponent<LocationChange.LocationChangeProxy>().ChangeLocation("PonyCreation");
		}
	}
}
