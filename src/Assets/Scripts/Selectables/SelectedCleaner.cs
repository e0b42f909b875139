/*
 * Clears the selection on a quick click over this collider: a press starts a 0.4-second timer only
 * while something is selected, and the release clears it if the timer is still on.
 */
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Class which detect clicks on anything E.g. background,
    // but not on selectable objects
    public class SelectedCleaner : MonoBehaviour
    {
        private readonly LimitedTimer clickTimer = new LimitedTimer { TimeLimit = 0.4f };

        public void Update()
        {
            clickTimer.Update(Time.deltaTime);
        }

        public void OnMouseDown()
        {
            if (SelectedManager.Instance.Selected != null)
                clickTimer.Start();
        }

        public void OnMouseUp()
        {
            // Passing false honours UnselectAllowed, so a locked selection survives the click.
            if (clickTimer.TimerOn)
                SelectedManager.Instance.ClearSelected(false);
        }
    }
}
