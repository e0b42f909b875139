using System;

namespace Assets.Plugins.RichUnity.Timers
{
    /// <summary>
    /// Counts time up to TimeLimit while it is on. Update has to be called with each frame's
    /// delta time; reaching the limit turns the timer off.
    /// </summary>
    [Serializable]
    public class LimitedTimer
    {
        public float TimeLimit;

        protected float ElapsedTime;
        protected bool On;

        /// <summary>
        /// True from Start until the limit is reached (or the timer is paused or ended).
        /// </summary>
        public bool TimerOn
        {
            get { return On; }
        }

        /// <summary>
        /// Time left until the limit, never below zero.
        /// </summary>
        public float RemainingTime
        {
            get { return TimeLimit - ElapsedTime > 0 ? TimeLimit - ElapsedTime : 0; }
        }

        /// <summary>
        /// Starts counting from zero, also when the timer is already on.
        /// </summary>
        public void Start()
        {
            ElapsedTime = 0;
            On = true;
        }

        public void Update(float deltaTime)
        {
            if (!On)
            {
                return;
            }
            ElapsedTime += deltaTime;
            if (ElapsedTime >= TimeLimit)
            {
                OnLimitReached();
            }
        }

        /// <summary>
        /// Called by Update when the limit is reached; the plain timer just stops there.
        /// </summary>
        protected virtual void OnLimitReached()
        {
            ElapsedTime = TimeLimit;
            On = false;
        }
    }
}
