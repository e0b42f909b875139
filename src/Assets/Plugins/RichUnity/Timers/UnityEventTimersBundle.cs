using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Timers
{
    /// <summary>
    /// Named UnityEventTimers updated together. Timers may be created, paused or removed from
    /// inside a timer's own action while UpdateTimers runs.
    /// </summary>
    public class UnityEventTimersBundle<TKey>
    {
        private readonly Dictionary<TKey, UnityEventTimer> timers = new Dictionary<TKey, UnityEventTimer>();

        public UnityEventTimer this[TKey key]
        {
            get { return timers[key]; }
        }

        /// <summary>
        /// Creates (or replaces) the timer under key. A timer that is not running is created
        /// paused at zero, for ResumeTimer.
        /// </summary>
        public void InstantiateTimer(TKey key, bool looped, float timeLimit, bool running, UnityAction action = null)
        {
            var timer = new UnityEventTimer { Looped = looped, TimeLimit = timeLimit };
            if (action != null)
            {
                timer.EndedEvent.AddListener(action);
            }
            if (running)
            {
                timer.Start();
            }
            timers[key] = timer;
        }

        /// <summary>
        /// Resumes a paused timer from where it stood. With restart, a paused timer starts a whole
        /// new period instead. A running timer is left as it is either way; an unknown key does
        /// nothing.
        /// </summary>
        public void ResumeTimer(TKey key, bool restart = false)
        {
            UnityEventTimer timer;
            if (timers.TryGetValue(key, out timer) && !timer.TimerOn)
            {
                if (restart)
                {
                    timer.Start();
                }
                else
                {
                    timer.Resume();
                }
            }
        }

        public void PauseTimer(TKey key)
        {
            UnityEventTimer timer;
            if (timers.TryGetValue(key, out timer))
            {
                timer.Pause();
            }
        }

        /// <summary>
        /// Updates every timer. It walks a copy, and skips a timer that an earlier action removed
        /// or replaced during this pass.
        /// </summary>
        public void UpdateTimers(float deltaTime)
        {
            var snapshot = new List<KeyValuePair<TKey, UnityEventTimer>>(timers);
            foreach (var pair in snapshot)
            {
                UnityEventTimer timer;
                if (timers.TryGetValue(pair.Key, out timer) && timer == pair.Value)
                {
                    timer.Update(deltaTime);
                }
            }
        }

        public void RemoveAll()
        {
            timers.Clear();
        }
    }
}
