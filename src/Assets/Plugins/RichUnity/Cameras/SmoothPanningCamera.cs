using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Cameras
{
    /// <summary>
    /// Pans the camera sideways between LowerBorder.x and UpperBorder.x through the SmoothMover
    /// beside it: by MoveTo, and by dragging with the mouse while MouseInputEnabled.
    /// </summary>
    [RequireComponent(typeof(SmoothMover))]
    public class SmoothPanningCamera : MonoBehaviour
    {
        public bool MouseInputEnabled = true;
        public Vector2 LowerBorder;
        public Vector2 UpperBorder;

        private SmoothMover mover;
        private bool panning;
        private Vector3 lastMousePosition;

        private SmoothMover Mover
        {
            get { return mover != null ? mover : (mover = GetComponent<SmoothMover>()); }
        }

        /// <summary>
        /// Starts the mover from where the camera stands.
        /// </summary>
        public void Start()
        {
            if (!Mover.Moving)
            {
                Mover.TargetPosition = transform.position;
                Mover.BeginMoving(true);
            }
        }

        /// <summary>
        /// Glides to position, its x kept between the borders.
        /// </summary>
        public void MoveTo(Vector3 position)
        {
            position.x = Mathf.Clamp(position.x, LowerBorder.x, UpperBorder.x);
            Mover.TargetPosition = position;
            Mover.BeginMoving(false);
        }

        public void Update()
        {
            if (!MouseInputEnabled)
            {
                panning = false;
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                panning = true;
                lastMousePosition = Input.mousePosition;
            }
            else if (panning && Input.GetMouseButton(0))
            {
                Vector3 mousePosition = Input.mousePosition;
                float deltaX = mousePosition.x - lastMousePosition.x;
                lastMousePosition = mousePosition;
                if (deltaX != 0)
                {
                    // The world under the cursor follows it: the camera goes the other way.
                    var target = Mover.TargetPosition;
                    target.x -= deltaX * WorldUnitsPerPixel;
                    MoveTo(target);
                }
            }
            else
            {
                panning = false;
            }
        }

        public void OnDisable()
        {
            panning = false;
        }

        private float WorldUnitsPerPixel
        {
            get
            {
                var camera = GetComponent<Camera>();
                return camera != null && Screen.height > 0 ? 2f * camera.orthographicSize / Screen.height : 0;
            }
        }
    }
}
