using UnityEngine;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Lerps
{
    /// <summary>
    /// Runs a value from 0 to 1 (Increase) or back to 0 (Decrease) over Duration seconds of
    /// unscaled time, handing it each frame to the Lerp components beside it. ShownObject, when
    /// set, is what the Lerper shows: activated as an increase begins, deactivated when a decrease
    /// ends and while the Lerper rests at 0.
    /// </summary>
    public class Lerper : MonoBehaviour
    {
        /// <summary>
        /// Seconds for a whole run from 0 to 1.
        /// </summary>
        public float Duration = 0.5f;

        public GameObject ShownObject;

        public UnityEvent IncreasingBeginEvent = new UnityEvent();
        public UnityEvent IncreasingEndEvent = new UnityEvent();
        public UnityEvent DecreasingBeginEvent = new UnityEvent();
        public UnityEvent DecreasingEndEvent = new UnityEvent();

        private float value;
        /// <summary>
        /// 1 while increasing, -1 while decreasing, 0 at rest.
        /// </summary>
        private int direction;
        private Lerp[] lerps;

        /// <summary>
        /// The current value, 0 to 1.
        /// </summary>
        public float Value
        {
            get { return value; }
        }

        /// <summary>
        /// Finds the Lerps beside it. A Lerper at rest goes back to 0 (and hides ShownObject), so
        /// calling Start again before Increase replays the run from the beginning; a run already
        /// begun is left going.
        /// </summary>
        public void Start()
        {
            lerps = GetComponents<Lerp>();
            if (direction == 0)
            {
                Reset();
            }
        }

        /// <summary>
        /// Stops and goes back to 0 without events, hiding ShownObject.
        /// </summary>
        public void Reset()
        {
            direction = 0;
            value = 0;
            Apply();
            if (ShownObject != null)
            {
                ShownObject.SetActive(false);
            }
        }

        public void Increase()
        {
            direction = 1;
            enabled = true;
            if (ShownObject != null)
            {
                ShownObject.SetActive(true);
            }
            IncreasingBeginEvent.Invoke();
        }

        public void Decrease()
        {
            direction = -1;
            enabled = true;
            DecreasingBeginEvent.Invoke();
        }

        public void Update()
        {
            if (direction == 0)
            {
                return;
            }
            float step = Duration > 0 ? DeltaTime / Duration : 1;
            value += direction * step;
            if (direction > 0 && value >= 1)
            {
                value = 1;
                direction = 0;
                Apply();
                IncreasingEndEvent.Invoke();
            }
            else if (direction < 0 && value <= 0)
            {
                value = 0;
                direction = 0;
                Apply();
                // Hidden before the event, so a listener may show it again.
                if (ShownObject != null)
                {
                    ShownObject.SetActive(false);
                }
                DecreasingEndEvent.Invoke();
            }
            else
            {
                Apply();
            }
        }

        /// <summary>
        /// The time one frame advances the run by.
        /// </summary>
        protected virtual float DeltaTime
        {
            get { return Time.unscaledDeltaTime; }
        }

        private void Apply()
        {
            if (lerps == null)
            {
                lerps = GetComponents<Lerp>();
            }
            foreach (var lerp in lerps)
            {
                if (lerp != null)
                {
                    lerp.ChangeValue(value);
                }
            }
        }
    }
}
