/*
 * Checks individual life rules in three groups. The first covers condition-to-mood bands, the
 * Health cap, which need is voiced and which random line plays. The second covers how sleep
 * starts, freezes the mood and survives a grab or a save. The third covers starvation, death,
 * burial and growing up. Several tests call components such as MoodConditionManager or
 * NotificationOfNeeds directly instead of waiting for their timers.
 */
using System.Linq;
using Assets.Scripts.Pony.ObjectActions.Bed;
using Host;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using Xunit;

namespace Tests.Life
{
    /// <summary>
    /// MoodConditionManager's bands and health cap, and the phrase priority.
    /// </summary>
    public class MoodAndPhraseRuleTests : LifeGame
    {
        [Fact]
        public void ConditionBandsOf20SetTheMood()
        {
            var pony = Play();
            var manager = pony.GetComponent<MoodConditionManager>();
            // Tests both edges of every 20-point band. Writing Condition is expected to update the
            // mood immediately.
            var bands = new[] { (100, Mood.Laughing), (80, Mood.Laughing), (79, Mood.Good), (60, Mood.Good), (59, Mood.Normal),
                (40, Mood.Normal), (39, Mood.Sad), (20, Mood.Sad), (19, Mood.Crying), (0, Mood.Crying) };
            foreach (var (condition, mood) in bands)
            {
                manager.Condition = condition;
                Assert.Equal(mood, pony.ponyData.mood);
            }
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void HealthCapsTheConditionAndALowNeedWeighsMost()
        {
            var pony = Play();
            var manager = pony.GetComponent<MoodConditionManager>();
            Assert.Equal(100, manager.Condition);

            // Health 5 caps the condition at 50, and a write of 90 still reads back 50. With
            // Health back at 10, Fun at 0 alone is expected to pull the condition under 20.
            Set(pony, pony.ponyData.Health, 5);
            Assert.Equal(50, manager.Condition);
            Assert.Equal(Mood.Normal, pony.ponyData.mood);
            manager.Condition = 90;
            Assert.Equal(50, manager.Condition);

            Set(pony, pony.ponyData.Health, 10);
            Set(pony, pony.ponyData.Fun, 0);
            Assert.True(manager.Condition < 20);
            Assert.Equal(Mood.Crying, pony.ponyData.mood);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheFirstNeedAt6OrLessIsVoicedHealthFirstAndNoneAsleepOrDead()
        {
            var pony = Play();
            var needs = pony.GetComponent<NotificationOfNeeds>();
            var d = pony.ponyData;
            // Hides any shown phrase before one needs check, so the text read back is the one this
            // check chose.
            string Voiced()
            {
                PonyPhrasesUISpawner.instance.HidePhrase(pony);
                needs.UpdateNeeds();
                return BubbleText(pony);
            }

            Assert.Null(Voiced());
            // Each newly lowered need is expected to take over: Toilet 2 over Fun 6, then Satiety
            // 5, Rest 6 and Health 6 in turn. That gives the order Health, Rest, Satiety, Toilet,
            // Fun.
            Set(pony, d.Fun, 6);
            Set(pony, d.Toilet, 2);
            Assert.Contains(Voiced(), Lines("Phrases.Toilet", '_'));
            Set(pony, d.Satiety, 5);
            Assert.Contains(Voiced(), Lines("Phrases.Satiety", '_'));
            Set(pony, d.Rest, 6);
            Assert.Contains(Voiced(), Lines("Phrases.Rest", '_'));
            Set(pony, d.Health, 6);
            Assert.Contains(Voiced(), Lines("Phrases.Health", '_'));

            // Nothing is voiced while asleep. Once awake with Health set to 0, the pony dies and
            // stays silent.
            pony.SleepRequest();
            Assert.Null(Voiced());
            pony.SetState(State.Idle);
            Set(pony, d.Health, 0);
            Assert.Equal(State.Death, d.state);
            Assert.Null(Voiced());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AfterABurialTheOtherPonysPhrasesAreInItsOwnBubble()
        {
            Play();
            // Adding a second PonyData and reloading brings up two ponies. Ponies[0] is buried,
            // and Ponies[1] must still get phrases afterwards.
            GameData.PoniesData.Ponies.Add(new PonyData { Name = "Pony1", Location = Layouts.HomeSceneName });
            SaveAndPlayAgain();
            var first = PoniesManager.Instance.Ponies[0];
            var other = PoniesManager.Instance.Ponies[1];
            Assert.True(Program.RunUntil(() => BubbleText(other) != null, 41f));
            Set(first, first.ponyData.Health, 0);
            UnityHost.SetMouseButton(1, true);
            Program.Run(0.1f);
            UnityHost.SetMouseButton(1, false);
            Program.Run(6f);
            Assert.True(first == null);

            Assert.True(Program.RunUntil(() => BubbleText(other) != null, 41f));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheRandomLineFollowsTheFunLevel()
        {
            var pony = Play();
            var random = pony.GetComponent<PonyRandomPhrases>();
            // Fun 8 gives Fun_High, 7 and 6 give Fun_Normal, 5 and 3 give Fun_Low, and 2 gives
            // Fun_Crying.
            foreach (var (fun, key) in new[] { (8, "Fun_High"), (7, "Fun_Normal"), (6, "Fun_Normal"), (5, "Fun_Low"), (3, "Fun_Low"), (2, "Fun_Crying") })
            {
                Set(pony, pony.ponyData.Fun, fun);
                random.SpawnRandomPhrase();
                Assert.Contains(BubbleText(pony), Lines("PonyRandomPhrases." + key, '\n'));
            }
            Assert.Empty(UnityHost.Exceptions);
        }
    }

    /// <summary>
    /// Sleep and waking: the request, the timers paused asleep, the frozen mood, crying, the
    /// cradle, a bed left, a sleeping pony saved.
    /// </summary>
    public class SleepRuleTests : LifeGame
    {
        [Fact]
        public void ARestedPonyRefusesSleepAndAsleepRestRisesWhileRestAndFunDrainsStop()
        {
            var pony = Play();
            // At full Rest, SleepRequest returns false. From Rest 0 the pony sleeps, and 100 s
            // later it is awake at Rest 10 with Fun still at 10.
            Assert.False(pony.SleepRequest());
            Assert.Equal(State.Idle, pony.ponyData.state);

            Set(pony, pony.ponyData.Rest, 0);
            Assert.True(pony.SleepRequest());
            Assert.Equal(State.Sleep, pony.ponyData.state);
            Assert.True(GameObject.Find("Face_Sleep").activeSelf);
            Pass(100f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Equal(10, (int)pony.ponyData.Rest);
            Assert.Equal(10, (int)pony.ponyData.Fun);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AsleepTheMoodIsFrozenAndACryingPonyStopsCryingUntilItWakes()
        {
            var pony = Play();
            SetAll(pony, 1);
            var mouthAnimator = pony.mouth.GetComponent<Animator>();
            Assert.Equal(Mood.Crying, pony.ponyData.mood);
            Assert.True(mouthAnimator.enabled);

            // Sleeping stops the crying animation and keeps the mood at Crying even after Fun and
            // Satiety rise. Full Rest wakes the pony and updates the mood, but the animation stays
            // off.
            pony.SleepRequest();
            Assert.False(mouthAnimator.enabled);
            Set(pony, pony.ponyData.Fun, 10);
            Set(pony, pony.ponyData.Satiety, 10);
            Assert.Equal(Mood.Crying, pony.ponyData.mood);

            Set(pony, pony.ponyData.Rest, 10);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.NotEqual(Mood.Crying, pony.ponyData.mood);
            Assert.False(mouthAnimator.enabled);

            // Crying again, a sleep ended by SetState(Idle) turns the mouth animation back on.
            SetAll(pony, 1);
            pony.SleepRequest();
            pony.SetState(State.Idle);
            Assert.True(mouthAnimator.enabled);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheCradleKeepsABabyAndSendsAnOlderPonyAwayAndALeftBedAsksNoMore()
        {
            var pony = Play();
            var cradle = GameObject.Find("CradlePlace").GetComponent<CradleAction>();
            Set(pony, pony.ponyData.Rest, 8);
            // At Rest 8 the cradle takes the pony at its starting age and it sleeps within 7.5 s.
            // As a Child it is turned away: no seat, and the body is not kinematic.
            cradle.Do(pony);
            Program.Run(7.5f);
            Assert.Same(pony, cradle.Pony);
            Assert.Equal(State.Sleep, pony.ponyData.state);
            cradle.Undo();
            pony.SetState(State.Idle);

            pony.ponyData.age = Age.Child;
            cradle.Do(pony);
            Assert.Null(cradle.Pony);
            Assert.Null(pony.SittingPlace);
            Assert.False(pony.BodyIsKinematic());

            var bed = GameObject.Find("BedPlace").GetComponent<BedAction>();
            // Leaving the bed after one second keeps the pony awake for the next 10 s.
            bed.Do(pony);
            Program.Run(1f);
            bed.Undo();
            Program.Run(10f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ASleepingPonyThatIsPickedUpWakes()
        {
            var pony = Play();
            Set(pony, pony.ponyData.Rest, 9);
            pony.SleepRequest();
            Grab(pony);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Equal(Eyes.State.Opened, pony.eyes.state);
            Release();
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ASavedSleepingPonySleepsOnAndWakesAtFullRest()
        {
            var pony = Play();
            Set(pony, pony.ponyData.Rest, 9);
            pony.SleepRequest();

            // After reload the pony is still asleep with eyes closed. Starting from Rest 9, it
            // wakes within 7.5 s.
            pony = SaveAndPlayAgain();
            Assert.Equal(State.Sleep, pony.ponyData.state);
            Assert.Equal(Eyes.State.Closed, pony.eyes.state);
            Program.Run(7.5f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Empty(UnityHost.Exceptions);
        }
    }

    /// <summary>
    /// Starvation, death and its timers, burying, growing up.
    /// </summary>
    public class DeathAndGrowthRuleTests : LifeGame
    {
        [Fact]
        public void FoodStopsTheHealthDrain()
        {
            var pony = Play();
            Set(pony, pony.ponyData.Satiety, 0);
            // 721 s of starving costs one Health. After feeding, another 730 s leaves Health
            // unchanged.
            Pass(721f);
            Assert.Equal(9, (int)pony.ponyData.Health);
            Set(pony, pony.ponyData.Satiety, 10);
            int health = pony.ponyData.Health;
            Pass(730f);
            Assert.Equal(health, (int)pony.ponyData.Health);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ADeadPonyChangesNoMoreStaysDeadWhenDraggedAndLoadedAndOnlyItIsBuried()
        {
            var pony = Play();
            // A right click on a living pony buries nothing; the pony still exists 3 s later.
            UnityHost.SetMouseButton(1, true);
            Program.Run(0.1f);
            UnityHost.SetMouseButton(1, false);
            Program.Run(3f);
            Assert.True(pony != null);

            Set(pony, pony.ponyData.Health, 0);
            Assert.Equal(State.Death, pony.ponyData.state);
            Assert.Equal(Eyes.State.Closed, pony.eyes.state);
            // The dead pony ignores both a -5 Fun change and a Crying mood.
            pony.AddProperty(pony.ponyData.Fun, -5);
            pony.SetMood(Mood.Crying);
            Assert.Equal(10, (int)pony.ponyData.Fun);
            Assert.Equal(Mood.Laughing, pony.ponyData.mood);

            var head = pony.body.Head.gameObject;
            UnityHost.MousePosition = ScreenPoint(head.transform.position);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(head);
            Program.Run(0.2f);
            Assert.Equal(State.Death, pony.ponyData.state);
            UnityHost.SetMouseButton(0, false);
            Program.Run(0.2f);

            // Moved to the Yard and reloaded, the pony stays dead and its needs stay unchanged for
            // 120 s.
            pony.ChangeLocation(Layouts.YardScene);
            pony = SaveAndPlayAgain();
            Assert.Equal(State.Death, pony.ponyData.state);
            var needs = Needs(pony);
            Pass(120f);
            Assert.Equal(needs, Needs(pony));

            // Saved in the Yard, it is not shown at home, and a right click there leaves it.
            UnityHost.SetMouseButton(1, true);
            Program.Run(0.1f);
            UnityHost.SetMouseButton(1, false);
            Program.Run(2.5f);
            Assert.True(pony != null);
            Assert.Single(GameData.PoniesData.Ponies);
            // Back home after CheckLocation, a right click buries it. At 1.8 s it still exists but
            // can't be dragged; 0.3 s later it is gone.
            pony.ChangeLocation(Layouts.HomeSceneName);
            pony.CheckLocation();

            UnityHost.SetMouseButton(1, true);
            Program.Run(0.1f);
            UnityHost.SetMouseButton(1, false);
            Program.Run(1.8f);
            Assert.True(pony != null);
            Assert.False(pony.DragEnabled);
            Program.Run(0.3f);
            Assert.True(pony == null);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void GrowingReleasesADraggedPonyAndAnAdultGrowsNoMore()
        {
            var pony = Play();
            // The pony grows while held, and growing removes the grab line even though the button
            // is still down.
            pony.ponyData.TimeRemainingToGrow = 1f;
            pony = SaveAndPlayAgain();
            var head = pony.body.Head.gameObject;
            UnityHost.MousePosition = ScreenPoint(head.transform.position);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(head);
            Program.Run(1.1f);
            Assert.Equal(Age.Child, pony.ponyData.age);
            Assert.False(GrabPointer.Instance.Line.gameObject.activeSelf);
            UnityHost.SetMouseButton(0, false);

            // An adult whose timer runs out stays adult and keeps its single Body_3 body.
            pony.ponyData.age = Age.Adult;
            pony.ponyData.TimeRemainingToGrow = 1f;
            pony = SaveAndPlayAgain();
            Program.Run(1.1f);
            Assert.Equal(Age.Adult, pony.ponyData.age);
            Assert.Equal("Body_3(Clone)", Assert.Single(pony.GetComponentsInChildren<Body>()).name);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
