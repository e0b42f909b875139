/*
 * Runs scene changes behind a fading loading screen. A Begin call stores the target scene and
 * fades the screen in; when the fade ends, the scene loads asynchronously, and each loaded scene
 * fades the screen back out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;

namespace Assets.Scripts.Managers
{
	public class LocationChangeManager : MonoBehaviour
	{
		private string sceneName;

		public static LocationChangeManager Instance = null;

		public Lerper LoadingScreenBackground;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			else if (Instance != this)
			{
				Destroy(gameObject);
			}
			DontDestroyOnLoad(gameObject);
			SceneManager.sceneLoaded += OnLocationChanged;
			LoadingScreenBackground.IncreasingEndEvent.AddListener(ChangeLocation);
		}

		public void OnLocationChanged(Scene scene, LoadSceneMode mode)
		{
			if (this == Instance)
			{
				LoadingScreenBackground.Decrease();
				// sceneName is null only before any Begin call, so the first loaded scene loads
				// its own data here.
				if(sceneName == null)
				{
					DataSaveManager.Instance.Load(SceneManager.GetActiveScene().name);
				}
			}
		}

		void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnLocationChanged;
		}

		public void BeginChangeLocation(string sceneName)
		{
			this.sceneName = sceneName;
			LoadingScreenBackground.Increase();
			if(DataSaveManager.Instance != null)
			{
				// Saves the current scene before loading the target scene's data. The NoSave path
				// does neither, and no load follows later.
				DataSaveManager.Instance.Save();
				DataSaveManager.Instance.Load(sceneName);
			}
		}

		public void BeginChangeLocationNoSave(string sceneName)
		{
			this.sceneName = sceneName;
			LoadingScreenBackground.Increase();
		}

		private void ChangeLocation()
		{
			SceneManager.LoadSceneAsync(sceneName);
		}
	}
}
