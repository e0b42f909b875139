using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Cameras
{
    /// <summary>
    /// Zooms the orthographic camera beside it (zoom 2 shows half as much), smoothly, keeping the
    /// bottom edge of the view where it is (through the camera's SmoothMover when it has one).
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraZoomer : MonoBehaviour
    {
        public static CameraZoomer Instance;

        /// <summary>
        /// How fast the size approaches the zoom, per second.
        /// </summary>
        public float ZoomSpeed = 5f;

        private Camera zoomedCamera;
        private float baseSize;
        private float targetSize;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            zoomedCamera = GetComponent<Camera>();
            baseSize = zoomedCamera.orthographicSize;
            targetSize = baseSize;
        }

        public void SetZoom(float zoom)
        {
            if (zoom <= 0)
            {
                return;
            }
            float newSize = baseSize / zoom;
            float shift = newSize - targetSize;
            targetSize = newSize;

            var mover = GetComponent<SmoothMover>();
            if (mover != null && mover.enabled && mover.Moving)
            {
                var target = mover.TargetPosition;
                target.y += shift;
                mover.TargetPosition = target;
            }
            else
            {
                var position = transform.position;
                position.y += shift;
                transform.position = position;
            }
        }

        public void ResetZoom()
        {
            SetZoom(1);
        }

        public void Update()
        {
            float size = zoomedCamera.orthographicSize;
            if (Mathf.Abs(size - targetSize) < 0.001f)
            {
                zoomedCamera.orthographicSize = targetSize;
            }
            else
            {
                zoomedCamera.orthographicSize = Mathf.Lerp(size, targetSize, Mathf.Clamp01(ZoomSpeed * Time.unscaledDeltaTime));
            }
        }

        public void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
