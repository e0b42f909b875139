/*
 * Lets the player carry a physics item on a spring joint and drop it back into the inventory.
 * Awake adds a dynamic Rigidbody2D and a disabled SpringJoint2D whose connected anchor is the drag
 * target. Drag begin turns the joint on and makes the item a trigger. While dragging, the
 * inventory prompt shows when the item is near the top of the screen. Drag end releases the item
 * or, in that area, moves it into the inventory and destroys it.
 */
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Ponies;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Dragging
{
    public class DraggableItem : DraggableObject
    {
        public UnityEvent OnDragBeginEvent = new UnityEvent();
        public UnityEvent OnDragEndEvent = new UnityEvent();
        Rigidbody2D rigidBody;

        public override Vector2 Target
        {
            get
            {
                // With no connected body, the joint's connected anchor is a world-space point, so
                // setting it pulls the item there.
                return Joint.connectedAnchor;
            }
            set
            {
                Joint.connectedAnchor = value;
            }
        }

        SpringJoint2D Joint { get; set; }

        public override void Awake()
        {
            base.Awake();
            MovingAreaPercent = 0.3f;
            rigidBody = gameObject.AddComponent<Rigidbody2D>();
            rigidBody.drag = 0;
            rigidBody.bodyType = RigidbodyType2D.Dynamic;
            rigidBody.gravityScale = 1.5f;
            rigidBody.interpolation = RigidbodyInterpolation2D.Interpolate;

            Joint = gameObject.AddComponent<SpringJoint2D>();
            Joint.autoConfigureDistance = false;
            // A near-zero rest length with a high frequency makes the item follow the target
            // closely, while the body's raised drag during a drag does the damping.
            Joint.distance = 0.005f;
            Joint.dampingRatio = 0;
            Joint.frequency = 20;
            Joint.enabled = false;
        }

        public override void OnDragBegin()
        {
            if (!CanDrag)
            {
                return;
            }

            // The anchor starts at the item's own position so the spring does not yank it when it
            // is grabbed.
            Target = transform.position;
            rigidBody.drag = 100;
            Joint.enabled = true;

            GrabPointer.Instance.Begin(this, false);

            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.State = GameStateManager.States.DragItem;
            }

            // A trigger while carried, so the item passes through other colliders.
            GetComponent<Collider2D>().isTrigger = true;
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            OnDragBeginEvent.Invoke();
        }

        public override void OnDragEnd()
        {
            if (!CanDrag)
            {
                return;
            }
            Joint.enabled = false;
            // Keeps a quarter of the throw speed, e.g. 8 units/s becomes 2.
            rigidBody.velocity = rigidBody.velocity * 0.25f;
            rigidBody.drag = 0;
            GrabPointer.Instance.End();
            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.State = GameStateManager.States.Play;
            }

            GetComponent<Collider2D>().isTrigger = false;
            OnDragEndEvent.Invoke();

            // Holds the result of the last WhileDragging check.
            if (itemCanBeReturned)
            {
                var playItem = GetComponent<PlayItem>();
                PlayItemsManager.Instance.Remove(playItem);
                Inventory.Instance.AddPlayItem(playItem);
                ToInventoryUI.Instance.Hide();
                Destroy(gameObject);
            }
        }

        bool itemCanBeReturned;

        public override void WhileDragging()
        {
            base.WhileDragging();
            var itemCanBeReturnedOld = itemCanBeReturned;
            itemCanBeReturned = ItemInToInventoryArea();
            // The prompt is shown or hidden only when the state flips, not every frame.
            if (itemCanBeReturnedOld != itemCanBeReturned)
            {
                if (itemCanBeReturnedOld)
                {
                    ToInventoryUI.Instance.Hide();
                }
                else
                {
                    ToInventoryUI.Instance.Show();
                }
            }
        }

        private bool ItemInToInventoryArea()
        {
            // The top fifth of the screen: on a 1080 px screen, above the world y of pixel row
            // 864, taken at the camera's distance.
            if (transform.position.y > Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height - (Screen.height / 5f), -Camera.main.transform.position.z)).y)
            {
                var playItem = GetComponent<PlayItem>();
                // Food qualifies only when full; any other PlayItem always qualifies.
                return !(playItem is Food) || ((Food)playItem).IsFull;
            }
            return false;
        }
    }
}
