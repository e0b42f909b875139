/*
 * Makes a pony draggable through a TargetJoint2D. Target reads and writes the joint's target, so
 * the base class's cursor tracking pulls the body while the joint is enabled. Starting a drag
 * stops the pony flying, starts the grab pointer, sets the game state to DragPony, and sets a pony
 * that is neither dead nor dreaming to Idle. Ending the drag reverses these steps and sets the
 * state back to Play.
 */
using UnityEngine;

using Ponies;

using Assets.Scripts.Managers;

namespace Assets.Scripts.Dragging
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(TargetJoint2D))]
    public class DraggablePony : DraggableObject
    {
        public Ponies.Pony Pony { get; private set; }

        public override Vector2 Target
        {
            get { return TargetJoint.target; }
            set { TargetJoint.target = value; }
        }

        private TargetJoint2D TargetJoint { get; set; }

        public override float DraggingOffsetY     //    offset for mouse-cursor
        {
            get
            {
                // Vertical centre of the sprite's bounds, raised by half a unit.
                return GetComponent<SpriteRenderer>().sprite.bounds.center.y + 0.5f;
            }
        }

        // Use this for initialization
        public override void Awake()
        {
            base.Awake();
            // Only the outer quarter of the screen on each side pans the camera.
            MovingAreaPercent = 0.5f;
            TargetJoint = GetComponent<TargetJoint2D>();
            // The Pony component sits two levels above this object.
            Pony = transform.parent.parent.GetComponent<Ponies.Pony>();
        }

        public override void OnDragBegin()
        {
            if (CanDrag)
            {
                Pony.CanFly = false;
                TargetJoint.enabled = true;
                GrabPointer.Instance.Begin(this);
                if (GameStateManager.Instance != null) GameStateManager.Instance.State = GameStateManager.States.DragPony;
                if (Pony.ponyData.state != State.Death && Pony.ponyData.state != State.Dream) Pony.SetState(State.Idle);
            }
        }

        public override void OnDragEnd()
        {
            if (CanDrag)
            {
                Pony.CanFly = true;
                TargetJoint.enabled = false;
                GrabPointer.Instance.End();
                if (GameStateManager.Instance != null) GameStateManager.Instance.State = GameStateManager.States.Play;
            }
        }
    }
}
