using UnityEngine;

namespace Assets.Scripts.StateChanged
{
    // Class which enable and disable scripts which are connected with it
    public class StateChangedScriptEnabler : StateChangedObject
    {
        // Script which should be triggered
        public MonoBehaviour Script;

        public override void OnStateOn()
        {
            // A missing script reference is ignored.
            if(Script != null)
                Script.enabled = true;
        
        }

        public override void OnStateOff()
        {
            if(Script != null)
                Script.enabled = false;
        }
    }
}
