/*
 * Drives edit mode for one piece of furniture at a time. BeginMovement records the piece's start
 * position and flip, shows the side and flip buttons around it and switches the game state. The
 * buttons then shift it by its MovementDistance, carrying the buttons, overlap markers and any
 * ponies on it along. EndMovement either rolls back or commits. In inventory mode, set by
 * assigning FurnitureWindow, rollback returns the piece to the inventory window and commit places
 * it; otherwise it restores the start values or saves the new position and flip. Removed pieces
 * are moved away at once and destroyed in FixedUpdate.
 */
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.ItemsWindows;
using Ponies;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Movables
{
    public class ObjectMover : MonoBehaviour
    {
        public enum MovementDirections
        {
            Horizontal,
            Vertical,
            Both
        }

        /// <summary>
        /// Single live instance: a second ObjectMover destroys itself in Awake, and OnDestroy
        /// clears the field only if it still points here.
        /// </summary>
        public static ObjectMover Instance = null;

        public Transform LeftBorder;
        public Transform RightBorder;
        public GameObject CollisionBadArea;

        public InWorldButton LeftButton;
        public InWorldButton RightButton;
        public InWorldButton FlipButton;

        public Vector3 ObjectStartPosition { get; set; }
        public float ObjectStartFlipX { get; set; }

        /// <summary>
        /// The piece being edited, null between moves. The movement methods read it without a null
        /// check, so they are only usable between BeginMovement and EndMovement.
        /// </summary>
        public MovableObject ObjectToMove { get; private set; }

        public FurnitureWindow FurnitureWindow { get; set; }

        public Button ApplyButton;
        public Button ToInventoryButton;

        public bool InventoryModeOn
        {
            get { return FurnitureWindow != null; }
        }

        /// <summary>
        /// Root of a piece removed from the scene, destroyed from FixedUpdate.
        /// </summary>
        private GameObject objToDestroy;

        #region MonoBehaviour methods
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
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Start()
        {
            LeftButton.OnClickEvent.AddListener(MoveLeft);
            RightButton.OnClickEvent.AddListener(MoveRight);
            FlipButton.OnClickEvent.AddListener(SwitchFlipX);
            ToInventoryButton.onClick.AddListener(OnToInventoryButtonClick);
        }
        #endregion

        #region Movement methods

        public void TranslateObjectToMove(float x, float y)
        {
            Vector3 moveToPosition = ObjectToMove.ObjectPosition;

            moveToPosition.x += x;
            moveToPosition.y += y;

            ObjectToMove.ObjectPosition = moveToPosition;

            TranslateButtons(x, y);
            ObjectToMove.UpdateCollisionBadArea();
        }

        public void BeginMovement(MovableObject objectToMove)
        {
            // Sending to the inventory is offered only for pieces already placed, not for ones
            // just taken from the inventory window.
            ToInventoryButton.gameObject.SetActive(!InventoryModeOn);

            ObjectToMove = objectToMove;

            // Vertical pieces get no horizontal buttons; MoveUp and MoveDown are not wired to any
            // button here.
            if (objectToMove.MovementDirection == MovementDirections.Horizontal
                || objectToMove.MovementDirection == MovementDirections.Both)
            {
                ActivateHorizontalButtons();
            }

            ActivateFlipButton();

            // Saved for RestoreProperties, which rolls back to these values.
            ObjectStartPosition = objectToMove.ObjectPosition;
            ObjectStartFlipX = objectToMove.FlipX;

            GameStateManager.Instance.SetMoveEditExactState();
        }

        private void ActivateFlipButton()
        {
            if (ObjectToMove.Flippable)
            {
                FlipButton.gameObject.SetActive(true);
                Vector3 pos = ObjectToMove.ObjectPosition;
                // Places the flip button at the bottom edge of the collider, half its height below
                // the centre.
                pos.y -= ObjectToMove.BoxCollider.size.y / 2;
                FlipButton.transform.position = pos;
            }
        }

        public void FixedUpdate()
        {
            // Destroy takes effect at the end of the frame. After that, Unity's overloaded null
            // comparison makes the destroyed object equal null, so the check stops firing.
            if (objToDestroy != null)
            {
                Destroy(objToDestroy);
            }
        }

        public void EndMovement(bool restorePosition)
        {
            DeactivateButtons();

            if (ObjectToMove != null)
            {
                if (restorePosition)
                {
                    if (InventoryModeOn)
                    {
                        FurnitureWindow.OpenAsInventory();
                        DestroyObjectToMove();
                    }
                    else
                    {
                        ObjectToMove.RestoreProperties();
                    }
                }
                else
                {
                    if (InventoryModeOn)
                    {
                        // The placed piece is registered with the furniture manager and its entry
                        // is taken out of the inventory.
                        FurniturePiece piece = ObjectToMove.GetComponentInParent<FurniturePiece>();
                        FurnitureManager.Instance.AddFurniturePiece(piece);
                        Inventory.Instance.RemoveFurnitureByData(ObjectToMove.FurniturePieceData);
                    }
                    else
                    {
                        // Committing a placed piece writes into its existing save entry; flip is
                        // saved only for flippable pieces.
                        Assets.Scripts.Save.Data.FurnitureData.FurniturePieceData furniturePieceData =
                            ObjectToMove.FurniturePieceData;

                        furniturePieceData.Position = ObjectToMove.ObjectPosition;

                        if (ObjectToMove.Flippable)
                        {
                            furniturePieceData.FlipX = ObjectToMove.FlipX;
                        }
                    }
                }

                // Clearing FurnitureWindow ends inventory mode for the next move.
                FurnitureWindow = null;
                ObjectToMove = null;
            }

            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.SetMoveEditState();
            }

            if (SelectedManager.Instance != null)
            {
                SelectedManager.Instance.ClearSelected(true);
            }
        }

        private void OnToInventoryButtonClick()
        {
            // Pony actions marked done on this piece are undone before it is taken away.
            SelectablePonyInteractor interactor =
                    ObjectToMove.transform.parent.GetComponentInChildren<SelectablePonyInteractor>();

            if (interactor != null)
            {
                foreach (var action in interactor.Actions)
                {
                    if (action.Done)
                    {
                        action.Undo();
                    }
                }
            }

            // ObjectToMove is still read by DestroyObjectToMove and the inventory calls, so it is
            // nulled only afterwards. With it null, EndMovement skips both branches and just hides
            // the buttons and resets the state.
            DestroyObjectToMove();

            Inventory.Instance.AddFurnitureByData(ObjectToMove.FurniturePieceData);
            FurnitureManager.Instance.Remove(ObjectToMove);
            ObjectToMove = null;

            EndMovement(true);
        }

        private void DestroyObjectToMove()
        {
            // Shifts the root 300 units on x and y so it leaves view at once; the Destroy itself
            // happens in FixedUpdate.
            ObjectToMove.transform.parent.Translate(300, 300, 0);
            objToDestroy = ObjectToMove.transform.parent.gameObject;
        }

        private void ActivateHorizontalButtons()
        {
            Vector3 pos = ObjectToMove.ObjectPosition;
            // Button offset from the centre: a collider width of 3 gives ceil(3/1.4) = 3, so the
            // right button sits at x+3 and the left at x-3. Both are positioned even while hidden,
            // so MoveLeft and MoveRight can later show them in place.
            float k = Mathf.Ceil(ObjectToMove.BoxCollider.size.x / 1.4f);

            if (ObjectToMove.CanMoveRight)
            {
                RightButton.gameObject.SetActive(true);
            }

            if (ObjectToMove.CanMoveLeft)
            {
                LeftButton.gameObject.SetActive(true);
            }

            pos.x = pos.x + k;
            RightButton.transform.position = pos;

            pos.x = pos.x - 2 * k;
            LeftButton.transform.position = pos;
        }

        /// <summary>
        /// After the flip, done pony actions on the piece are undone, as when sending it to the
        /// inventory.
        /// </summary>
        public void SwitchFlipX()
        {
            ObjectToMove.SwitchFlipX();

            SelectablePonyInteractor interactor =
                    ObjectToMove.transform.parent.GetComponentInChildren<SelectablePonyInteractor>();

            if (interactor != null)
            {
                foreach (var action in interactor.Actions)
                {
                    if (action.Done)
                    {
                        action.Undo();
                    }
                }
            }
        }

        private void DeactivateButtons()
        {
            if (RightButton != null)
            {
                RightButton.gameObject.SetActive(false);
            }

            if (LeftButton != null)
            {
                LeftButton.gameObject.SetActive(false);
            }

            if (FlipButton != null)
            {
                FlipButton.gameObject.SetActive(false);
            }
        }

        public bool HorizontalButtonsActive
        {
            get
            {
                return RightButton.gameObject.activeSelf || LeftButton.gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Steps one MovementDistance left without checking the border itself; the left button is
        /// only shown while CanMoveLeft holds.
        /// </summary>
        public void MoveLeft()
        {
            MoveObject(-ObjectToMove.MovementDistance);

            // After a step left, right is surely possible again; the left button is checked too.
            if (!RightButton.gameObject.activeSelf)
            {
                RightButton.gameObject.SetActive(true);
            }
            if (!ObjectToMove.CanMoveLeft)
            {
                LeftButton.gameObject.SetActive(false);
            }
        }

        private void MoveObject(float offsetX)
        {
            TranslateObjectToMove(offsetX, 0);
            MovePonies(offsetX);
        }

        /// <summary>
        /// Ponies with a done action on this piece are moved by the same offset so they stay on it.
        /// </summary>
        public void MovePonies(float offsetX)
        {
            SelectablePonyInteractor interactor =
                    ObjectToMove.transform.parent.GetComponentInChildren<SelectablePonyInteractor>();

            if (interactor != null)
            {
                foreach (var action in interactor.Actions)
                {
                    if (action.Done)
                    {
                        action.Pony.MoveBy(offsetX, 0);
                    }
                }
            }
        }

        private void TranslateButtons(float x, float y)
        {
            if (RightButton != null)
            {
                RightButton.transform.Translate(x, y, 0);
            }

            if (LeftButton != null)
            {
                LeftButton.transform.Translate(x, y, 0);
            }

            if (FlipButton != null)
            {
                FlipButton.transform.Translate(x, y, 0);
            }
        }

        /// <summary>
        /// Mirrors MoveLeft: a step right makes left possible again, and right is hidden once the
        /// next step would cross RightBorder.
        /// </summary>
        public void MoveRight()
        {
            MoveObject(ObjectToMove.MovementDistance);

            if (!LeftButton.gameObject.activeSelf)
            {
                LeftButton.gameObject.SetActive(true);
            }
            if (!ObjectToMove.CanMoveRight)
            {
                RightButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Vertical steps have no border check.
        /// </summary>
        public void MoveDown()
        {
            TranslateObjectToMove(0, -ObjectToMove.MovementDistance);
        }

        public void MoveUp()
        {
            TranslateObjectToMove(0, ObjectToMove.MovementDistance);
        }
        #endregion
    }
}
