using System;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Timers
{
    /// <summary>
    /// A LimitedTimer that fires EndedEvent at its limit. A looped timer then goes on with a new
    /// period (read TimeLimit again, so the event may change it); otherwise it stops.
    /// </summary>
    [Serializable]
    public class UnityEventTimer : LimitedTimer
    {
        public bool Looped;
        public UnityEvent EndedEvent = new UnityEvent();

        /// <summary>
        /// Goes on from where the timer stood; a timer that has run out starts a new period.
        /// </summary>
        public void Resume()
        {
            if (ElapsedTime >= TimeLimit)
            {
                ElapsedTime = 0;
            }
            On = true;
        }

        /// <summary>
        /// Stops counting and keeps the elapsed time, for Resume.
        /// </summary>
        public void Pause()
        {
            On = false;
        }

        /// <summary>
        /// Stops the timer and clears its time without firing EndedEvent.
        /// </summary>
        public void EndNoEvent()
        {
            On = false;
            ElapsedTime = 0;
        }

        /// <summary>
        /// The timer's state is settled before the event fires, so a listener may pause, restart
        /// or end the timer, or change TimeLimit for the next period.
        /// </summary>
        protected override void OnLimitReached()
        {
            if (Looped)
            {
                // The overshoot is carried into the next period, but never a whole period.
                ElapsedTime -= TimeLimit;
                if (ElapsedTime >= TimeLimit || ElapsedTime < 0)
                {
                    ElapsedTime = 0;
                }
            }
            else
            {
                base.OnLimitReached();
            }
            EndedEvent.Invoke();
        }
    }
}
