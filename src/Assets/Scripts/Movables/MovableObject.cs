/*
 * A furniture piece the player can reposition. It hands itself to the ObjectMover singleton to
 * start and end a move. It exposes its parent object's position and a flip stored in the sign of
 * the Body child's x scale. It also checks each step against the mover's left and right borders.
 */
using Assets.Scripts.Items;
using static Assets.Scripts.Save.Data.FurnitureData;
using UnityEngine;

namespace Assets.Scripts.Movables
{
    public class MovableObject : SpaceVolume
    {
        public bool Flippable;

        public ObjectMover.MovementDirections MovementDirection;

        public int MovementDistance;

        private Transform bodyTransform;

        public FurniturePieceData FurniturePieceData;

        public void BeginMovement()
        {
            ObjectMover.Instance.BeginMovement(this);
        }

        public void EndMovement(bool restorePosition)
        {
            if (ObjectMover.Instance != null)
                ObjectMover.Instance.EndMovement(restorePosition);
        }

        public void Update()
        {

        }

        /// <summary>
        /// Negative means flipped; SwitchFlipX negates it, so the size of the Body scale is kept.
        /// </summary>
        public float FlipX
        {
            get
            {
                return bodyTransform.localScale.x;
            }
            set
            {
                Vector3 scale = bodyTransform.localScale;
                scale.x = value;
                bodyTransform.localScale = scale;
            }
        }

        public void SwitchFlipX()
        {
            FlipX = -FlipX;
        }

        public bool CanMoveLeft
        {
            get
            {
                // Checks the edge after one more step: at x 10, collider width 4 and distance 1
                // the left edge would be 7, which must lie strictly right of LeftBorder.
                return ObjectPosition.x - BoxCollider.size.x / 2 - MovementDistance > ObjectMover.Instance.LeftBorder.position.x;

            }
        }

        public bool CanMoveRight
        {
            get
            {
                return ObjectPosition.x + BoxCollider.size.x / 2 + MovementDistance < ObjectMover.Instance.RightBorder.position.x;

            }
        }

        public void RestoreProperties()
        {
            ObjectMover objectMover = ObjectMover.Instance;

            // Ponies on the piece move by the same offset first, e.g. going back from 8 to start 5
            // moves them by -3.
            objectMover.MovePonies(objectMover.ObjectStartPosition.x - ObjectPosition.x);

            ObjectPosition = objectMover.ObjectStartPosition;
            FlipX = objectMover.ObjectStartFlipX;
        }

        public Vector3 ObjectPosition
        {
            get { return this.transform.parent.position; }
            set { this.transform.parent.position = value; }
        }

        public override void Awake()
        {
            base.Awake();
            bodyTransform = transform.parent.transform.Find("Body");
        }
    }
}
