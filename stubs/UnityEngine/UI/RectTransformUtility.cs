// Stand-in for the Unity engine (not Unity's code): RectTransformUtility, screen/world point conversions for UI.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point of a world point through the camera (x, y as given when there is no camera).</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            return cam.WorldToScreenPoint(worldPoint);
        }
    }
}
