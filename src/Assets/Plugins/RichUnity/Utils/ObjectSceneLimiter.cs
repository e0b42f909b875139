using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Plugins.RichUnity.Utils
{
    /// <summary>
    /// An object that belongs to the scenes in SceneNames (a persistent one, for example): each
    /// time a scene is loaded it is active in a listed scene and deactivated in any other.
    /// </summary>
    public class ObjectSceneLimiter : MonoBehaviour
    {
        public string[] SceneNames;

        private bool subscribed;

        public virtual void Awake()
        {
            if (!subscribed)
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
                subscribed = true;
            }
        }

        public virtual void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Still called once destroyed, until OnDestroy has run.
            if (this == null)
            {
                return;
            }
            gameObject.SetActive(ContainsScene(scene.name));
        }

        public bool ContainsScene(string sceneName)
        {
            if (SceneNames == null)
            {
                return false;
            }
            foreach (var name in SceneNames)
            {
                if (name == sceneName)
                {
                    return true;
                }
            }
            return false;
        }

        public void OnDestroy()
        {
            if (subscribed)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
                subscribed = false;
            }
        }
    }
}
