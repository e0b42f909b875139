using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Plugins.RichUnity.Utils
{
    /// <summary>
    /// An object that belongs to the scenes in SceneNames (a persistent one, for example): it
    /// goes on through the listed scenes and is destroyed when any other scene is loaded, so
    /// that scene's own copy starts afresh when the player comes back.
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
            if (!ContainsScene(scene.name))
            {
                Destroy(gameObject);
            }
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
