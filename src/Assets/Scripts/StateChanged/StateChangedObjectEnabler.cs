using UnityEngine;

namespace Assets.Scripts.StateChanged
{
    // Class which disables and enables objects when state is changed
    public class StateChangedObjectEnabler : StateChangedObject
    {
        // Object which we wish to enable or disable
        public GameObject StateOnObject;

        public override void OnStateOn()
        {
            // A missing object is ignored rather than throwing.
            if (StateOnObject != null)
                StateOnObject.SetActive(true);

        }

        public override void OnStateOff()
        {
            if (StateOnObject != null)
                StateOnObject.SetActive(false);
        }
    }
}
