/*
 * Keeps a seated pony asking to fall asleep: once a pony sits, a 7-second timer calls
 * Pony.SleepRequest and repeats until a request succeeds, and leaving the bed stops the timer
 * without firing it. The cradle variant keeps only ponies whose age is Baby or younger and
 * releases any older pony right after seating it.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine.Events;
using Ponies;

namespace Assets.Scripts.Pony.ObjectActions.Bed
{
    public class BedAction : SitAction
    {
        UnityEventTimer sleepRequestTimer = new UnityEventTimer();

        public override void Awake()
        {
            base.Awake();

            sleepRequestTimer.EndedEvent.AddListener(RequestSleep);
            sleepRequestTimer.TimeLimit = 7;
        }

        private void RequestSleep()
        {
            // A refused request leaves the timer looping, so the pony asks again 7 seconds later;
            // an accepted one stops further requests.
            if (Pony.SleepRequest())
                sleepRequestTimer.Looped = false;
            else
                sleepRequestTimer.Looped = true;
        }

        void Update()
        {
            sleepRequestTimer.Update(Time.deltaTime);
        }

        protected override void OnDo()
        {
            base.OnDo();

            sleepRequestTimer.Looped = true;

            sleepRequestTimer.Start();
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            sleepRequestTimer.Looped = false;
            sleepRequestTimer.EndNoEvent();
        }
    }

    public class CradleAction : BedAction
    {
        protected override void OnDo()
        {
            base.OnDo();

            if(Pony.ponyData.age > Age.Baby)
                Undo();
        }

        protected override void OnUndo()
        {
            base.OnUndo();
        }
    }
}
