/*
 * Tests a pony's everyday life end to end: needs draining, mood and portrait, icons and phrases,
 * crying, bed sleep, starvation and burial, growing up, body reactions and dragging. LifeGame
 * holds the shared tools. Set changes a need through the pony's AddProperty, Pass runs long
 * stretches of time, BubbleText reads the visible phrase and Lines splits a localized entry into
 * its possible lines. Each test ends by requiring no logged exceptions.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Scripts.Dragging;
using Assets.Scripts.Effects;
using Assets.Scripts.Pony.ObjectActions.Bed;
using Assets.Scripts.Shadows;
using Assets.Scripts.UI.Ponies;
using Host;
using Ponies;
using Ponies.Appearance;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Life
{
    /// <summary>
    /// What the life tests share: a need set to a value as the game adds it, game time passed in
    /// half-second frames, the bubble's text, the localized lines.
    /// </summary>
    public abstract class LifeGame : Game
    {
        /// <summary>
        /// Adds the difference instead of writing the value, so the pony reacts as it does to any
        /// change. For example, a need at 10 set to 6 gets AddProperty(-4).
        /// </summary>
        protected static void Set(Pony pony, Property need, int value)
        {
            pony.AddProperty(need, value - need.CurrentValue);
        }

        /// <summary>
        /// Sets the five needs other than Health; Health keeps its value.
        /// </summary>
        protected static void SetAll(Pony pony, int value)
        {
            var d = pony.ponyData;
            foreach (var need in new[] { d.Rest, d.Toilet, d.Satiety, d.Hygiene, d.Fun })
            {
                Set(pony, need, value);
            }
        }

        /// <summary>
        /// Long stretches of game time, in frames of half a second.
        /// </summary>
        protected static void Pass(float seconds)
        {
            // Rounds to whole frames. Pass(190) steps 380 half-second frames, and Pass(719) steps
            // 1438, just before the Health loss that 721 s brings in the starvation tests.
            UnityHost.Step(0.5f, Mathf.RoundToInt(seconds / 0.5f));
        }

        /// <summary>
        /// Health, Rest, Toilet, Satiety, Hygiene, Fun: the same order as the portrait texts in the
        /// drain test. Comparing two arrays shows whether any need moved.
        /// </summary>
        protected static int[] Needs(Pony pony)
        {
            var d = pony.ponyData;
            return new int[] { d.Health, d.Rest, d.Toilet, d.Satiety, d.Hygiene, d.Fun };
        }

        protected static string BubbleText(Pony pony)
        {
            // Takes the first PonyPhrase aimed at this pony. A bubble faded to alpha 0.5 or less
            // counts as no text, so wait loops end only on a phrase that is actually shown.
            var bubble = Object.FindObjectsOfType<PonyPhrase>().FirstOrDefault(p => p.target == pony);
            return bubble != null && bubble.text.color.a > 0.5f ? bubble.text.text : null;
        }

        protected static string[] Lines(string key, char separator)
        {
            // In the tests below, random-phrase entries are split on '\n' and need phrases on '_'.
            return LanguageManager.Instance.GetTextValue(key).Split(separator);
        }

        protected static Vector3 ScreenPoint(Vector3 world)
        {
            // Maps a world point to screen pixels for an orthographic camera; unit is pixels per
            // world unit. For example, a 600-pixel-high screen with size 5 gives 60, so a point 1
            // unit right of the camera lands 60 px right of centre.
            var camera = Camera.main;
            float unit = Screen.height / (2f * camera.orthographicSize);
            return new Vector3(Screen.width / 2f + (world.x - camera.transform.position.x) * unit,
                Screen.height / 2f + (world.y - camera.transform.position.y) * unit, 0);
        }
    }

    /// <summary>
    /// One test a job of a pony's life (issue 6), from a new game in HomeScene.
    /// </summary>
    public class LifeJobTests : LifeGame
    {
        static string Text(string name)
        {
            // Reads a UI Text by object name; a missing object throws and fails the test.
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        [Fact]
        public void NeedsDrainOnTheirTimersTheMoodFollowsAndThePortraitShowsThem()
        {
            var pony = Play();
            Object.FindObjectOfType<PonyPortrait>().GetComponent<Toggle>().isOn = true;
            Pass(190f);

            var data = pony.ponyData;
            // After 190 s Fun has dropped two points, Rest, Toilet, Satiety and Hygiene one each,
            // and Health none.
            Assert.Equal(new[] { 10, 9, 9, 9, 9, 8 }, Needs(pony));
            Assert.Equal(new[] { "10", "9", "9", "9", "9", "8" },
                new[] { "HealthText", "SleepText", "ToiletText", "SatietyText", "HygieneText", "FunText" }.Select(Text));
            Pass(150f);
            Assert.Equal(7, (int)data.Satiety);
            // By 340 s the condition is expected in 60–79, the band the rule tests map to
            // Mood.Good.
            Assert.InRange(Object.FindObjectOfType<MoodConditionManager>().Condition, 60, 79);
            Assert.Equal(Mood.Good, data.mood);
            Assert.True(GameObject.Find("Face_Good").activeSelf);
            Assert.Equal("7", Text("SatietyText"));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PhrasesInTheBubbleAndNeedIconsAtTheMouthOneAtATime()
        {
            var pony = Play();
            Set(pony, pony.ponyData.Fun, 9);
            Set(pony, pony.ponyData.Rest, 9);
            var icons = pony.GetComponentsInChildren<PropertyChangedIcon>(true);
            // The true argument also collects inactive icons, so an icon shown later is already in
            // the list.
            string Shown() => string.Join(",", icons.Where(i => i.gameObject.activeSelf).Select(i => i.SpriteRenderer.sprite.name));

            // Two needs fell, but icons appear one at a time at the mouth: Fun's first, then
            // Rest's one clip time later, then none.
            Assert.Equal("FunMinus", Shown());
            Assert.Equal(pony.MouthPosition, icons.First(i => i.gameObject.activeSelf).transform.position);
            Program.Run(Layouts.IconClipTime + 0.1f);
            Assert.Equal("RestMinus", Shown());
            Program.Run(Layouts.IconClipTime + 0.1f);
            Assert.Equal("", Shown());

            // With Fun at 9 the first random phrase is a Fun_High line. Dropping Rest to 5 then
            // brings a Rest need phrase within 41 s.
            Assert.True(Program.RunUntil(() => BubbleText(pony) != null, 40f));
            Assert.Contains(BubbleText(pony), Lines("PonyRandomPhrases.Fun_High", '\n'));
            Set(pony, pony.ponyData.Rest, 5);
            Assert.True(Program.RunUntil(() => Lines("Phrases.Rest", '_').Contains(BubbleText(pony)), 41f));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void BelowCondition20ThePonyCriesUntilItsMoodRises()
        {
            var pony = Play();
            var mouth = pony.mouth;
            // All five needs at 1 put the condition under 20, so within 10 s the pony cries. Every
            // pooled tear is then active and the head motor turns at 115 or more either way.
            SetAll(pony, 1);
            Program.Run(10f);

            Assert.Equal(Mood.Crying, pony.ponyData.mood);
            Assert.Contains(mouth.GetComponent<SpriteRenderer>().sprite, mouth.CryMouthSpriteBundle.Sprites);
            Assert.Contains(mouth.GetComponent<SoundSource>().SoundClip, mouth.CrySoundBundle.Sounds);
            Assert.True(mouth.GetComponent<Animator>().enabled);
            var tears = pony.body.GetComponentsInChildren<Tears>(true);
            Assert.Equal(pony.body.GetComponent<ObjectPool>().Size, tears.Count(t => t.gameObject.activeSelf));
            Assert.True(Mathf.Abs(pony.body.Head.motor.motorSpeed) >= 115);
            var wall = GameObject.Find("WallLeft").GetComponent<Collider2D>();
            // Each tear is sent an Enter against the left wall before the mood is raised. After
            // TearBreakTime plus a second, no tear is still active.
            foreach (var tear in tears)
            {
                UnityHost.Trigger(tear.GetComponent<Collider2D>(), wall, "Enter");
            }

            SetAll(pony, 10);
            Program.Run(Layouts.TearBreakTime + 1f);
            Assert.Equal(Mood.Laughing, pony.ponyData.mood);
            Assert.False(mouth.GetComponent<Animator>().enabled);
            Assert.DoesNotContain(tears, t => t.gameObject.activeSelf);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void OnABedAPonyNotFullyRestedSleepsGainsRestAndWakesAtFullRest()
        {
            var pony = Play();
            var bed = GameObject.Find("BedPlace").GetComponent<BedAction>();
            // At full Rest the seated pony stays awake. At Rest 8 it falls asleep within 7 s,
            // gains a point in each of the next two 7-second runs and wakes with eyes open at 10.
            SitOn(pony, bed);
            Program.Run(7.5f);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Same(bed, pony.SittingPlace);

            Set(pony, pony.ponyData.Rest, 8);
            Program.Run(7f);
            Assert.Equal(State.Sleep, pony.ponyData.state);
            Assert.Equal(Eyes.State.Closed, pony.eyes.state);
            Program.Run(7f);
            Assert.Equal(9, (int)pony.ponyData.Rest);
            Program.Run(7f);
            Assert.Equal(10, (int)pony.ponyData.Rest);
            Assert.Equal(State.Idle, pony.ponyData.state);
            Assert.Equal(Eyes.State.Opened, pony.eyes.state);

            var cradle = GameObject.Find("CradlePlace").GetComponent<CradleAction>();
            SitOn(pony, cradle);
            Assert.Same(pony, cradle.Pony);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void StarvingCostsHealthDeathStopsTheTimersAndARightClickBuries()
        {
            var pony = Play();
            Set(pony, pony.ponyData.Satiety, 0);
            // While starving, Health holds at 10 after 719 s and drops to 9 by 721 s. Starting
            // from Health 1, another 721 s ends in death with every need frozen.
            Pass(719f);
            Assert.Equal(10, (int)pony.ponyData.Health);
            Pass(2f);
            Assert.Equal(9, (int)pony.ponyData.Health);

            Set(pony, pony.ponyData.Health, 1);
            Pass(721f);
            Assert.Equal(State.Death, pony.ponyData.state);
            Assert.True(GameObject.Find("Face_Death").activeSelf);
            var needs = Needs(pony);
            Pass(200f);
            Assert.Equal(needs, Needs(pony));

            float x = pony.Position.x;
            var camera = Camera.main.transform;
            // Holding the right button for 0.1 s starts the burial. At 1.5 s the pony still
            // exists, with wings shown, eyeballs hidden, the camera near it and the head rising.
            // Half a second later it is gone from the scene, the manager, the save data and the
            // portraits.
            UnityHost.SetMouseButton(1, true);
            Program.Run(0.1f);
            UnityHost.SetMouseButton(1, false);
            Program.Run(1.5f);
            Assert.True(pony != null);
            Assert.True(pony.body.Wings.gameObject.activeSelf);
            Assert.DoesNotContain(pony.eyes.Eyeballs, e => e.gameObject.activeSelf);
            Assert.True(Mathf.Abs(camera.position.x - x) < 1f);
            Assert.True(pony.body.Head.GetComponent<Rigidbody2D>().velocity.y > 0);
            Program.Run(0.5f);

            Assert.True(pony == null);
            Assert.Empty(PoniesManager.Instance.Ponies);
            Assert.Empty(GameData.PoniesData.Ponies);
            Assert.Empty(Object.FindObjectsOfType<PonyPortrait>());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void WhenItsTimeRunsOutThePonyGrowsIntoTheNextBodyAndTheTimeIsSaved()
        {
            var pony = Play();
            // Saving and reloading makes the loaded pony count down from 2 s. Growing swaps in the
            // Body_1 body at the same x and restarts the timer near 1500 s.
            pony.ponyData.TimeRemainingToGrow = 2f;
            pony = SaveAndPlayAgain();
            var position = pony.Position;
            Program.Run(2.1f);

            Assert.Equal(Age.Child, pony.ponyData.age);
            Assert.Equal("Body_1(Clone)", Assert.Single(pony.GetComponentsInChildren<Body>()).name);
            Assert.Equal(position.x, pony.Position.x, 2);
            Assert.InRange(pony.ponyData.TimeRemainingToGrow, 1495f, 1500f);
            Program.Run(1f);

            // A second save after one more second keeps the reduced remaining time.
            pony = SaveAndPlayAgain();
            Assert.Equal(Age.Child, pony.ponyData.age);
            Assert.InRange(pony.ponyData.TimeRemainingToGrow, 1490f, 1499f);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheBodyBreathesLooksBlinksStaresAtFoodFliesFallsCastsAShadowAndStinks()
        {
            // Seeding makes eye movement, blinking and flight happen at the same moments each run.
            Random.InitState(6);
            var pony = Play();
            var limb = pony.body.RightHand.transform.Find("Sprite");
            var breath = limb.localPosition;
            var eyeball = pony.eyes.Eyeballs[0].localPosition;
            Assert.True(Program.RunUntil(() => pony.eyes.Eyeballs[0].localPosition != eyeball, 15f));
            Program.Run(5.5f);
            Assert.NotEqual(breath, limb.localPosition);
            Assert.True(pony.eyes.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Blink"));
            Set(pony, pony.ponyData.Rest, 2);
            // The eyelid sprite is chosen from the bundle by the Eyes.State value used as the
            // index.
            Assert.Equal(pony.eyes.eyeLidsBundle.Sprites[(int)Eyes.State.HalfClosed], pony.eyes.Eyelids[0].sprite);

            // Food held near a hungry pony: its eyes grow.
            Set(pony, pony.ponyData.Satiety, 5);
            // The apple appears 1 unit right of and above the pony and is held by pressing at its
            // screen point. The hungry pony's eyes grow past 1.15, then fall below 1.1 after
            // release.
            var apple = Object.Instantiate(Layouts.ItemPrefabs["Apple"], pony.Position + new Vector3(1f, 1f), Quaternion.identity);
            Program.Run(0.1f);
            UnityHost.MousePosition = ScreenPoint(apple.transform.position);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(apple);
            Program.Run(1f);
            Assert.True(pony.body.eyes[0].localScale.x > 1.15f);
            UnityHost.SetMouseButton(0, false);
            Program.Run(1f);
            Assert.True(pony.body.eyes[0].localScale.x < 1.1f);

            // A winged pony flies now and then.
            pony.SetRace(Race.Pegas);
            var wings = pony.body.Wings.GetComponent<Wings>();
            Assert.True(Program.RunUntil(() => wings.GetComponent<Animator>().enabled, 16f));
            Assert.True(Program.RunUntil(() => wings.IsFlying, 50f));
            Program.Run(0.5f);
            Assert.True(pony.body.Head.GetComponent<Rigidbody2D>().velocity.y > 0);

            // A hard fall costs health and fun; a soft one nothing.
            var floor = GameObject.Find("Floor").GetComponent<Collider2D>();
            var torso = pony.body.Torso.GetComponent<Collider2D>();
            // A floor hit at relative velocity (0, 5) costs nothing; one at (0, 20) costs one
            // Health and some Fun.
            UnityHost.Collide(torso, floor, "Enter", new Vector2(0, 5f));
            Assert.Equal(10, (int)pony.ponyData.Health);
            UnityHost.Collide(torso, floor, "Enter", new Vector2(0, 20f));
            Assert.Equal(9, (int)pony.ponyData.Health);
            Assert.True(pony.ponyData.Fun < 9);

            var shadow = pony.body.Shadow;
            Assert.Equal(ShadowProperties.Instance.MinY, shadow.transform.position.y);
            Assert.InRange(shadow.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.45f);

            var stink = pony.body.StinkObject;
            Assert.False(stink.GetComponent<ParticleSystem>().isPlaying);
            Set(pony, pony.ponyData.Hygiene, 3);
            Assert.Equal(0.7f, stink.Lerp);
            Assert.True(stink.GetComponent<ParticleSystem>().isPlaying);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PressingOnAPonyDragsItWithTheGrabPointerAndReleasingEndsIt()
        {
            var pony = Play();
            var head = pony.body.Head.gameObject;
            var camera = Camera.main.transform;
            float cameraX = camera.position.x;
            // Pressing on the head engages the grab pointer, its line and the head's
            // TargetJoint2D, and the pony stays Idle while held.
            UnityHost.MousePosition = ScreenPoint(head.transform.position);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(head);
            Program.Run(0.2f);

            var pointer = GrabPointer.Instance;
            Assert.True(pointer.gameObject.activeSelf);
            Assert.True(pointer.Line.gameObject.activeSelf);
            Assert.Same(head.GetComponent<DraggablePony>(), pointer.DraggableObject);
            Assert.True(head.GetComponent<TargetJoint2D>().enabled);
            Assert.Equal(State.Idle, pony.ponyData.state);

            // Holding the mouse 10 px from the left edge for a second is expected to pan the
            // camera more than half a unit left.
            UnityHost.MousePosition = new Vector3(10, Screen.height / 2f);
            Program.Run(1f);
            Assert.True(camera.position.x < cameraX - 0.5f);

            UnityHost.SetMouseButton(0, false);
            Program.Run(0.1f);
            Assert.False(head.GetComponent<TargetJoint2D>().enabled);
            Assert.False(pointer.Line.gameObject.activeSelf);
            Program.Run(1f);
            Assert.False(pointer.gameObject.activeSelf);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
