using Assets.Scripts.InWorldUI;
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Class responsable for loading scene by pressing on object
    public class SelectableLocationChanger : SelectableObject
    {
        // Scene name which will be laoded
        public string SceneName;
        public bool ButtonOnRightSide = true;
        public bool ZeroCameraPosition = true;

        /// <summary>
        /// Selecting shows the location-change button for this object; unselecting hides it again.
        /// </summary>
        protected override void OnSelect()
        {
            LocationChangeUI.ShowButton(this);
        }

        /// <summary>
        /// Runs on every unselect, including one forced while the object is disabled.
        /// </summary>
        protected override void OnUnselect()
        {
            LocationChangeUI.HideButton();
        }
    }
}
