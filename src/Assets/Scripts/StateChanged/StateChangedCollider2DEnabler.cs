/*
 * Enables every Collider2D on this object and its children when the game state enters
 * TriggerStates, and disables them when it leaves.
 */
using UnityEngine;

namespace Assets.Scripts.StateChanged
{
    // Class which enabels and disables Collider2D
    // components of this object and its children
    public class StateChangedCollider2DEnabler : StateChangedObject
    {
        public override void OnStateOn()
        {
            // Fetched anew on each switch, so children added later count; inactive ones are
            // skipped by default.
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            foreach(Collider2D collider in colliders)
            {
                collider.enabled = true;
            }
        }

        public override void OnStateOff()
        {
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            foreach(Collider2D collider in colliders)
            {
                collider.enabled = false;
            }
        }
    }
}
