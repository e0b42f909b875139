using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Class responsable to name objects which you can select
    public class SelectableObject : InWorldButton
    {
        // If this variable is set, 
        // this object will have such outlines in front
        // of every objects which will make this object visible
        public GameObject SelectOutline;
        /// <summary>
        /// Starts disabled in Awake and is re-enabled one frame later in LateUpdate after OnEnable.
        /// </summary>
        private BoxCollider2D boxCollider;
        private bool toColliderEnable = false;

        // If False, then this object can't be deselected by Unselecting
        public bool UnselectAllowed = true;

        // If True, then collider on this frame is turned off
        // when this object is selecting
        public bool DisableColliderOnSelect = true;

        /// <summary>
        /// Requires a BoxCollider2D on the same object; without one the next line throws.
        /// </summary>
        public void Awake()
        {
            base.Awake();
            boxCollider = GetComponent<BoxCollider2D>();
            // Kept off until the first LateUpdate, so a press in the enabling frame cannot select.
            boxCollider.enabled = false;
        }

        public void Start()
        {
            // Clicks select this object; subclasses may remove this listener to drive selection
            // themselves.
            OnClickEvent.AddListener(Select);
        }

        public void Select()
        {
            // A disabled component ignores clicks and trigger-driven Select calls.
            if (!enabled)
                return;

            // We want only one object to be selected
            // If we selected another object just to check if need unselect previous
            if (SelectedManager.Instance.Selected == this)
                return;

            // Clear selected object
            SelectedManager.Instance.ClearSelected(false);

            // At the end we want to check if now we have some selected object now
            if (SelectedManager.Instance.Selected != null)
                return;

            // Set current object as selected
            SelectedManager.Instance.Selected = this;
            // OnSelect runs after Selected is assigned, so overrides already see this object as
            // selected.
            OnSelect();

            // Make this object unclickable
            if (DisableColliderOnSelect)
                boxCollider.enabled = false;

            // Make outline of this object visible
            if (SelectOutline != null)
            {
                // Hides the normal sprite while the outline shows; Unselect restores it, so both
                // must stay paired.
                GetComponent<SpriteRenderer>().enabled = false;
                SelectOutline.SetActive(true);
            }
        }

        public virtual void OnEnable()
        {
            // Enabling the collider is deferred to LateUpdate rather than done here.
            toColliderEnable = true;
        }

        public virtual void OnDisable()
        {
            // Only the collider is turned off here; selection state is left as it is.
            boxCollider.enabled = false;
        }

        public void Unselect()
        {
            if (UnselectAllowed == false)
                return;

            // Objects with UnselectAllowed false stay selected through ordinary clears.
            UnselectIgnoringAllowance();
        }

        public void UnselectIgnoringAllowance()
        {
            // Restores clickability only if Select turned the collider off.
            if (DisableColliderOnSelect)
                boxCollider.enabled = true;

            // Cleared before OnUnselect, so overrides see no current selection.
            SelectedManager.Instance.Selected = null;
            OnUnselect();

            if (SelectOutline != null)
            {
                SelectOutline.SetActive(false);
                GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        protected virtual void OnSelect() { }
        protected virtual void OnUnselect() { }

        public virtual void Update()
        {

        }

        public virtual void LateUpdate()
        {
            // One-shot flag set by OnEnable; the collider comes back once and the flag resets.
            if(toColliderEnable)
            {
                boxCollider.enabled = true;
                toColliderEnable = false;
            }
        }
    }
}
