/*
 * Starts the camera gliding toward the set EndPosition through its SmoothMover as soon as the
 * object wakes.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    public class MainMenuCamera : MonoBehaviour
    {
        public Vector3 EndPosition;

        public void Awake()
        {
            var sm = GetComponent<SmoothMover>();
            sm.TargetPosition = EndPosition;
            sm.BeginMoving(true);
        }
    }
}
