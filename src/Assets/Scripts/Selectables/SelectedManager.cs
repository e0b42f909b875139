/*
 * Holds the one selected SelectableObject for the scene; SelectableObject.Select asks it to clear
 * the previous one first and takes the slot only if that left it empty.
 */
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Class which manages selection of objects
    public class SelectedManager : MonoBehaviour
    {
        public static SelectedManager Instance = null;

        // Current selected object
        public SelectableObject Selected { get; set; }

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
            // Clearing with true runs the unselect callbacks even for objects whose
            // UnselectAllowed is false.
            ClearSelected(true);
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void ClearSelected(bool ignoreAllowance)
        {
            if (Selected != null)
            {
                if (ignoreAllowance)
                    Selected.UnselectIgnoringAllowance();
                else
                    Selected.Unselect();
            }
        }
    }
}
