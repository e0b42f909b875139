using System.Linq;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.StateChanged
{
    // Abstract class which used to defina state of the game, in which this object
    // will do.
    // For example, there can be two states, where this object is not needed
    // Then, if another state is going to be on, this object is turned off 
    // by derived from this class, for example, StateChangedObjectEnabler class
    public abstract class StateChangedObject : MonoBehaviour
    {
        // States which triggers object
        public GameStateManager.States[] TriggerStates;
        /// <summary>
        /// Tracks the last reported side so each hook fires only on a transition.
        /// </summary>
        private bool stateOn = false;

        // For sure, Update() is more acceptable
        public virtual void Update()
        {
            // Polled every frame; nothing fires while no manager exists, keeping the last state.
            GameStateManager gsm = GameStateManager.Instance;
            if (gsm != null)
            {
                // A null TriggerStates array throws here.
                if (TriggerStates.Contains(gsm.State))
                {
                    if (!stateOn)
                    {
                        OnStateOn();
                        stateOn = true;
                    }
                }
                else
                {
                    if (stateOn)
                    {
                        OnStateOff();
                        stateOn = false;
                    }
                }
            }
        }

        /// <summary>
        /// Start of a state counts as a transition only after the first Update, so initial state is
        /// reported.
        /// </summary>
        public virtual void OnStateOn() { }
        public virtual void OnStateOff() { }
    }
}
