// Stand-in for the Unity engine (not Unity's code): Camera (orthographic screen/world mapping from Screen size, no rendering).
namespace UnityEngine
{
    /// <summary>An orthographic 2D camera: maps screen pixels to world units from its position, orthographicSize and aspect. Rotation is ignored.</summary>
    public class Camera : Behaviour
    {
        float? aspectValue;

        public bool orthographic { get; set; } = true;

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Screen.width / Screen.height unless set.</summary>
        public float aspect
        {
            get { return aspectValue ?? (float)Screen.width / Screen.height; }
            set { aspectValue = value; }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects(false))
                {
                    if (go.CompareTag("MainCamera"))
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        internal Vector3 ViewportToScreenPoint(Vector3 p)
        {
            return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x * 2f - 1f) * orthographicSize * aspect, c.y + (p.y * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        internal Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f, ((p.y - c.y) / orthographicSize + 1f) / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(p));
        }
    }
}
