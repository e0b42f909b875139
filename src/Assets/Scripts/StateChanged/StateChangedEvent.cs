using UnityEngine.Events;

namespace Assets.Scripts.StateChanged
{
    // Class which fires events when game state changed on
    // and off
    public class StateChangedEvent : StateChangedObject
    {
        // State to turn on event
        public UnityEvent OnStateOnEvent;
        // State to turn off event
        public UnityEvent OnStateOffEvent;

        /// <summary>
        /// Both events must be assigned in the inspector, or invoking them throws.
        /// </summary>
        public override void OnStateOn()
        {
            OnStateOnEvent.Invoke();    
        }

        public override void OnStateOff()
        {
            OnStateOffEvent.Invoke();
        }
    }
}
