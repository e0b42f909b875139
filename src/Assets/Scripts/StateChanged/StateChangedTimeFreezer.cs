/*
 * Freezes the game by setting Time.timeScale to 0 while the state is in TriggerStates and restores
 * 1 when it leaves; one static Instance is kept, and duplicates destroy their GameObject.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.StateChanged
{
    // Class which changes time scale
    public class StateChangedTimeFreezer : StateChangedObject
    {
        public static StateChangedTimeFreezer Instance;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public override void OnStateOn()
        {
            // Scale 0 stops deltaTime-driven motion and physics, but Update still runs, so the
            // state polling can later restore 1.
            Time.timeScale = 0;
            SmoothMover sm = Camera.main.GetComponent<SmoothMover>();
        }

        public override void OnStateOff()
        {
            Time.timeScale = 1;
            SmoothMover sm = Camera.main.GetComponent<SmoothMover>();
        }
    }
}
