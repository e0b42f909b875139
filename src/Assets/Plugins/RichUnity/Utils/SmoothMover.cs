using UnityEngine;

namespace Assets.Plugins.RichUnity.Utils
{
    /// <summary>
    /// Once BeginMoving is called, glides the object towards TargetPosition each frame (unscaled
    /// time), arriving in about SmoothTime seconds, and keeps following TargetPosition when it
    /// changes. Only while enabled.
    /// </summary>
    public class SmoothMover : MonoBehaviour
    {
        public Vector3 TargetPosition;
        public float SmoothTime = 0.3f;

        private Vector3 velocity;
        private bool moving;

        internal bool Moving
        {
            get { return moving; }
        }

        /// <summary>
        /// Starts following TargetPosition; resetVelocity drops the speed left from an earlier
        /// move.
        /// </summary>
        public void BeginMoving(bool resetVelocity)
        {
            moving = true;
            if (resetVelocity)
            {
                velocity = Vector3.zero;
            }
        }

        public void Update()
        {
            if (moving)
            {
                transform.position = Damp(transform.position, TargetPosition, Time.unscaledDeltaTime);
            }
        }

        /// <summary>
        /// A critically damped spring step (as in Game Programming Gems 4), without overshoot.
        /// </summary>
        private Vector3 Damp(Vector3 current, Vector3 target, float deltaTime)
        {
            if (deltaTime <= 0)
            {
                return current;
            }
            float smoothTime = SmoothTime > 0.0001f ? SmoothTime : 0.0001f;
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (velocity + omega * change) * deltaTime;
            velocity = (velocity - omega * temp) * exp;
            Vector3 output = target + (change + temp) * exp;

            // Past the target: stop on it.
            if (Vector3.Dot(target - current, output - target) > 0)
            {
                output = target;
                velocity = Vector3.zero;
            }
            return output;
        }
    }
}
