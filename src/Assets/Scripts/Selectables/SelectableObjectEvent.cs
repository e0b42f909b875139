/*
 * Forwards selection changes to UnityEvents set in the inspector: Select calls OnSelect after
 * claiming SelectedManager.Selected, and unselecting calls OnUnselect after clearing it.
 */
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    public class SelectableObjectEvent : SelectableObject
    {
        public UnityEngine.Events.UnityEvent OnSelectEvent;
        public UnityEngine.Events.UnityEvent OnUnselectEvent;

        protected override void OnSelect()
        {
            OnSelectEvent.Invoke();
        }

        protected override void OnUnselect()
        {
            OnUnselectEvent.Invoke();
        }
    }
}
