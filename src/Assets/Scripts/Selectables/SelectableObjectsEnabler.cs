using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Class which enable or disable some objects when selected or unselected
    public class SelectableObjectsEnabler : SelectableObject
    {
        // Object which we wish to enable or disable
        public GameObject[] ObjectsToEnable;

        /// <summary>
        /// Shows every listed object on select and hides them on unselect; null entries would
        /// throw.
        /// </summary>
        protected override void OnSelect()
        {
            foreach(GameObject obj in ObjectsToEnable)
            {
                obj.SetActive(true);
            }
        }

        protected override void OnUnselect()
        {
            foreach(GameObject obj in ObjectsToEnable)
            {
                obj.SetActive(false);
            }
        }
    }
}
