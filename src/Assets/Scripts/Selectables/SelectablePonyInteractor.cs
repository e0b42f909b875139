using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Ponies;
using UnityEngine;

namespace Assets.Scripts.Selectables
{
    // Selection for ponies.
    // When pony is dragged on this object,
    // all object actions are showed as active.
    // Activality depends on distance of pony and action position
    public class SelectablePonyInteractor : SelectableObject
    {
        /// <summary>
        /// Interaction spots; only spots not yet Done compete to be the active one.
        /// </summary>
        public ObjectAction[] Actions;
        /// <summary>
        /// Index of the enlarged action, or -1 when none is active.
        /// </summary>
        private int currentActionIndex = -1;

        public void Start()
        {
            base.Start();

            // Disable ObjectAction click event because it is better to be done here
            OnClickEvent.RemoveAllListeners();

            // Here we make ObjectAction objects active. 
            // Then we will be able to use their Start() function
            // Then we would be able to set their icons and text
            foreach (ObjectAction action in Actions)
            {
                action.gameObject.SetActive(true);
            }
        }

        public void OnEnable()
        {
            base.OnEnable();
        }

        public void OnDisable()
        {
            // Completes the pending action for the dragged pony before the selection is torn down.
            if (currentActionIndex >= 0)
            {
                // If draggable object disappears, then currentAction.Do() is executed automaticallly
                // Because SelectedPoniesInteractor is turned off and OnTriggerExit2D function should be called
                // (with guarantee)
                // Anyway, here is just in case
                // Pony object is Draggable.GetComponentInParents<Pony>
                // Because hidden pony is child of draggable
                Actions[currentActionIndex].Do(Ponies.GrabPointer.Instance.DraggableObject.GetComponentInParent<Ponies.Pony>());
            }
            // Forced unselect, because UnselectAllowed may be false and the object is going away.
            UnselectIgnoringAllowance();

            base.OnDisable();
        }

        protected override void OnSelect()
        {
            base.OnSelect();
            foreach (ObjectAction action in Actions)
            {
                // A Done action belonging to the dragged pony is undone and offered again; others
                // stay dimmed.
                if (action.Done)
                {
                    Ponies.Pony pony = Ponies.GrabPointer.Instance.DraggableObject.GetComponentInParent<Ponies.Pony>();
                    if (action.Pony == pony)
                    {
                        action.SetActiveIndicator(true);
                        action.Undo();

                        // now, action.Done = false on next line
                    }
                    else
                        action.SetActiveIndicator(false);
                }
                // may be looks ugly
                // Undo() is not called
                else
                    action.SetActiveIndicator(true);

            }
        }

        protected override void OnUnselect()
        {
            base.OnUnselect();
            if (currentActionIndex >= 0)
            {
                // Shrinks the highlighted spot back and forgets it, so the next drag starts fresh.
                Actions[currentActionIndex].SetScale(false);
                currentActionIndex = -1;
            }

            foreach (ObjectAction action in Actions)
            {
                action.SetActiveIndicator(false);
            }
        }

        /// <summary>
        /// Runs each physics step while a pony overlaps, so the nearest spot updates as it moves.
        /// </summary>
        public void OnTriggerStay2D(Collider2D collider)
        {
            if (!enabled)
                return;

            if (collider.CompareTag("Pony"))
            {
                // Check if inside ponies is one draggable one, which 
                // is dragged
                if (
                    Ponies.GrabPointer.Instance.DraggableObject != null 
                    // just in case
                    && Ponies.GrabPointer.Instance.DraggableObject.GetComponentInParent<Ponies.Pony>() == collider.gameObject.GetComponentInParent<Ponies.Pony>()
                )
                {
                    int unsolvedActionsCount = Actions.Length;
                    for (int i = 0; i < Actions.Length; i++)
                    {
                        if (Actions[i].Done)
                            unsolvedActionsCount--;
                    }

                    // Select is idempotent here, but calling it only once avoids re-running
                    // OnSelect bookkeeping.
                    if (SelectedManager.Instance.Selected != this)
                        Select();

                    if (unsolvedActionsCount > 0)
                    {
                        int minDistanceIndex = -1;
                        // Any free spot farther than 1000 units horizontally is never chosen.
                        float maxDistance = 1000;
                        float minDistance = maxDistance;
                        float x = collider.transform.position.x;
                        for (int i = 0; i < Actions.Length; i++)
                        {
                            if (Actions[i].Done)
                                continue;

                            // Only horizontal distance matters: spots at x 2 and 5 with the pony
                            // at x 4 pick x 5.
                            float distance = Mathf.Abs(x - Actions[i].transform.position.x);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                minDistanceIndex = i;
                            }
                        }

                        // If every free spot is beyond 1000 units the index stays -1 and this call
                        // throws.
                        MakeActionActive(minDistanceIndex);
                    }
                }
            }
        }




        /// <summary>
        /// Keeps at most one enlarged spot: the previous one shrinks, the new one grows.
        /// </summary>
        private void MakeActionActive(int index)
        {
            // Previous active action scale is going to back to normal
            if(currentActionIndex >= 0 && Actions[currentActionIndex].ExtraScale)
            {
                Actions[currentActionIndex].SetScale(false);
            }

            currentActionIndex = index;

            // Current active action scale is going to increase
            if(!Actions[currentActionIndex].ExtraScale)
            {
                Actions[currentActionIndex].SetScale(true);
            }
        }

        public void OnTriggerExit2D(Collider2D collider)
        {
            if (!enabled)
                return;

            if (collider.CompareTag("Pony"))
            {
                // Any pony leaving clears the selection, even one that is not being dragged.
                UnselectIgnoringAllowance();
            }
        }
    }
}
