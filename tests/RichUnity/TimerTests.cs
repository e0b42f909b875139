/*
 * Checks UnityEventTimersBundle and UnityEventTimer by calling the update by hand with fixed time
 * steps. Timers are created and addressed by key. The tests cover looping, one-shot, paused and
 * resumed timers, RemoveAll called from inside a timer's action, and ending a timer without its
 * event.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Timers;
using Xunit;

namespace Tests.RichUnity
{
    public class TimerTests
    {
        [Fact]
        public void LoopingTimerFiresEachPeriodAndPausedOneWaits()
        {
            var bundle = new UnityEventTimersBundle<string>();
            int loops = 0, paused = 0;
            bundle.InstantiateTimer("Loop", true, 12f, true, () => loops++);
            bundle.InstantiateTimer("Paused", true, 12f, false, () => paused++);

            // 37 one-second steps pass 12, 24 and 36 seconds, so the looping timer fires 3 times
            // while the paused one never fires.
            for (int i = 0; i < 37; i++)
                bundle.UpdateTimers(1f);

            Assert.Equal(3, loops);
            Assert.Equal(0, paused);

            // Once resumed, the paused timer needs a full 12 s to fire.
            bundle.ResumeTimer("Paused");
            for (int i = 0; i < 12; i++)
                bundle.UpdateTimers(1f);
            Assert.Equal(1, paused);
        }

        [Fact]
        public void OneShotTimerFiresOnceAndResumeGoesOnFromWhereItStood()
        {
            var bundle = new UnityEventTimersBundle<string>();
            int fired = 0;
            bundle.InstantiateTimer("Once", false, 2f, true, () => fired++);
            // After 1.5 of 2 s the timer is paused. The 10 s update must not advance it, leaving
            // 0.5 s.
            bundle.UpdateTimers(1.5f);
            bundle.PauseTimer("Once");
            bundle.UpdateTimers(10f);
            Assert.Equal(0, fired);
            Assert.Equal(0.5f, bundle["Once"].RemainingTime, 3);

            bundle.ResumeTimer("Once");
            // 0.6 s after resuming passes the end, so the timer fires once. The 5 s update fires
            // nothing more, and the timer is off.
            bundle.UpdateTimers(0.6f);
            bundle.UpdateTimers(5f);
            Assert.Equal(1, fired);
            Assert.False(bundle["Once"].TimerOn);
        }

        [Fact]
        public void RemoveAllFromInsideATimersActionStopsEveryTimer()
        {
            var bundle = new UnityEventTimersBundle<string>();
            var fired = new List<string>();
            bundle.InstantiateTimer("A", true, 1f, true, () => fired.Add("A"));
            bundle.InstantiateTimer("Bury", false, 1f, true, () => { fired.Add("Bury"); bundle.RemoveAll(); });
            bundle.InstantiateTimer("C", true, 1f, true, () => fired.Add("C"));

            // RemoveAll inside Bury's action stops C from firing in the same update, and the
            // second update fires nothing at all.
            bundle.UpdateTimers(1f);
            int afterFirst = fired.Count;
            bundle.UpdateTimers(1f);

            Assert.Contains("Bury", fired);
            Assert.DoesNotContain("C", fired);
            Assert.Equal(afterFirst, fired.Count);
        }

        [Fact]
        public void EndNoEventStopsWithoutFiring()
        {
            var timer = new UnityEventTimer { TimeLimit = 1f };
            int fired = 0;
            timer.EndedEvent.AddListener(() => fired++);
            timer.Start();
            timer.Update(0.5f);
            // EndNoEvent stops the timer halfway through. The later update must neither fire the
            // ended event nor start it again.
            timer.EndNoEvent();
            timer.Update(1f);
            Assert.Equal(0, fired);
            Assert.False(timer.TimerOn);
        }
    }
}
