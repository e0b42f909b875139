/*
 * Drives a mouse drag of a 2D object. A mouse press on the object's collider that is not over UI
 * starts the drag. On each frame the left button is held, Target moves to the cursor's world
 * point, and releasing the button ends the drag. During a drag, mouse input on the main camera's
 * panning component is turned off, and the camera follows the target when the cursor leaves a
 * central band of the screen. Subclasses decide where Target is stored and react through
 * OnDragBegin and OnDragEnd.
 */
using Assets.Plugins.RichUnity.Cameras;

using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

using Assets.Scripts.Managers;

namespace Assets.Scripts.Dragging
{
    public abstract class DraggableObject : MonoBehaviour
    {
        public Vector2 MouseOffset = new Vector2(0f, 0f);

        public abstract Vector2 Target { get; set; }
        /// <summary>
        /// Fraction of half the screen width used to set the edge limits for camera panning. At 1,
        /// limitLeft and limitRight both equal width/2, so every cursor x pans the camera. At 0.5
        /// on a 1000-pixel-wide screen, the limits are 250 and 750.
        /// </summary>
        protected float MovingAreaPercent = 1f;

        /// <summary>
        /// Set by Begin and cleared by End. Update tracks the mouse only while it is true, and
        /// Begin will not start a second drag while it is set.
        /// </summary>
        private bool draggingHappening = false;

        public Rigidbody2D Rigidbody { get; set; }

        public virtual float DraggingOffsetY     //    offset for mouse-cursor
        {
            get { return transform.position.y; }
        }

        public bool CanDrag { get; set; }

        // Use this for initialization
        public virtual void Awake()
        {
            Rigidbody = GetComponent<Rigidbody2D>();
            CanDrag = true;
        }

        public virtual void Start() { }

        /// <summary>
        /// Looked up again on each access, so it follows whatever camera is main at that moment.
        /// </summary>
        private SmoothPanningCamera PanningCamera
        {
            get
            {
                return Camera.main.GetComponent<SmoothPanningCamera>();
            }
        }

        public virtual void OnEnable()
        {

        }

        /// <summary>
        /// Raycasts the current pointer position through the EventSystem; any hit counts as a UI
        /// element covering the cursor.
        /// </summary>
        bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        private void OnMouseDown()
        {
            if (IsPointerOverUIObject()) return;
            Begin();
        }

        public virtual void WhileDragging()
        {
            if (CanDrag)
            {
                Vector3 mousePos = Input.mousePosition;
                // Gives the distance from the camera to the object's plane, so ScreenToWorldPoint
                // lands at the object's depth. For example, a camera at z -10 and an object at z 0
                // give 10.
                mousePos.z = -Camera.main.transform.position.z + transform.position.z;

                Target = (Vector2)Camera.main.ScreenToWorldPoint(mousePos) + MouseOffset;

                float limitLeft = Screen.width / 2f * MovingAreaPercent;
                float limitRight = Screen.width - limitLeft;

                if (mousePos.x <= limitLeft || mousePos.x >= limitRight)
                {
                    //    moving camera
                    Vector3 pos = Target;
                    // Only x follows the target; the camera keeps its own y and z.
                    pos.y = PanningCamera.transform.position.y;
                    pos.z = PanningCamera.transform.position.z;
                    PanningCamera.MoveTo(pos);
                }
            }
        }

        public void Update()
        {
            if (draggingHappening)
            {
                // While the button is held, tracking continues; the frame the button is released,
                // the drag ends.
                if (Input.GetMouseButton(0))
                {
                    WhileDragging();
                }
                else
                if (Input.GetMouseButtonUp(0))
                {
                    End();
                }
            }
        }

        public void Begin()
        {
            if (CanDrag)
            {
                if (!draggingHappening)
                {
                    if (PanningCamera != null) PanningCamera.MouseInputEnabled = false;
                    OnDragBegin();
                    WhileDragging();    // to prevent delay

                    draggingHappening = true;
                }
            }
        }

        public void End()
        {
            // End only acts while CanDrag is true, and it clears the flag before the subclass hook
            // runs.
            if (CanDrag)
            {
                if (PanningCamera != null) PanningCamera.MouseInputEnabled = true;
                draggingHappening = false;
                OnDragEnd();
            }
        }

        public virtual void OnDragBegin()
        {
        }

        public virtual void OnDragEnd()
        {
        }
    }
}
