using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Stops scaled time while a menu such as the options is open; Resume gives back the time
    /// scale that Pause found.
    /// </summary>
    public class GamePauser : MonoBehaviour
    {
        public static GamePauser Instance = null;

        private bool paused;
        private float timeScaleBeforePause = 1;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void Pause()
        {
            if (!paused)
            {
                timeScaleBeforePause = Time.timeScale;
                Time.timeScale = 0;
                paused = true;
            }
        }

        public void Resume()
        {
            if (paused)
            {
                Time.timeScale = timeScaleBeforePause;
                paused = false;
            }
        }
    }
}
