/*
 * Runs one pony through the play furniture in a single scripted sequence: a beanbag hit by hand,
 * then the sandbox, slide, trampoline, tree swing and fireplace. After each item the test checks
 * that the need it serves rose, by an exact amount where the code allows it. Each step starts from
 * whatever state the previous one left, so moving a step can change the numbers the next one sees.
 */
using Assets.Scripts;
using Assets.Scripts.Items;
using Assets.Scripts.Pony.ObjectActions;
using Host;
using Ponies;
using UnityEngine;
using Xunit;

namespace Tests.Items
{
    public class PlayTests : ItemsGame
    {
        /// <summary>
        /// Presses and releases the mouse on the button, then steps one 0.02-second frame. That
        /// frame lets the press take effect before the caller's next assertion, which the slide's
        /// immediate +1 Fun check relies on.
        /// </summary>
        static void Click(InWorldButton button)
        {
            UnityHost.MouseDown(button.gameObject);
            UnityHost.MouseUp(button.gameObject);
            UnityHost.Step(0.02f);
        }

        [Fact]
        public void BeanbagSandboxSlideTrampolineSwingAndFireplaceRaiseNeeds()
        {
            var pony = Play();
            // Seeds Unity's random generator so the beanbag gain lands on the same hit every run.
            // The Fun drop of 9 leaves room for the +1 expected below.
            Random.InitState(7);
            pony.ponyData.Fun.AddValue(-9);
            int fun = pony.ponyData.Fun;
            var beanbag = Place("Beanbag", pony.Position);
            Touch(beanbag, pony);
            // Hits at most 10 times, half a second apart, and stops at the first change in Fun, so
            // the assertion sees exactly one gain.
            for (int i = 0; i < 10 && pony.ponyData.Fun == fun; i++)
            {
                Hit(beanbag);
                Program.Run(0.5f);
            }
            Assert.Equal(fun + 1, (int)pony.ponyData.Fun);
            Release();

            fun = pony.ponyData.Fun;
            SitOn(pony, Seat<SandboxAction>("Sandbox"));
            Program.Run(9.1f);
            Assert.True(pony.ponyData.Fun > fun);

            fun = pony.ponyData.Fun;
            var slide = Seat<SlideAction>("Slide");
            SitOn(pony, slide);
            // After the ride the pony is expected at the slide's end x, at this scale divided by
            // OutsideFurniturePonyScale, and draggable again.
            var scale = pony.Scale.x;
            Click(slide.UseButton);
            Assert.Equal(fun + 1, (int)pony.ponyData.Fun);
            Assert.False(slide.UseButton.gameObject.activeSelf);
            Program.Run(1.2f);
            Assert.Equal(slide.GetComponent<SlideLerp>().EndTransform.position.x, pony.Position.x, 2);
            Assert.Equal(scale / PonyConstants.OutsideFurniturePonyScale, pony.Scale.x, 3);
            Assert.True(pony.DragEnabled);

            var trampoline = Seat<TrampolineAction>("Trampoline");
            SitOn(pony, trampoline);
            fun = pony.ponyData.Fun;
            int hygiene = pony.ponyData.Hygiene;
            int jumps = 0;
            // Each round presses jump, runs 0.6 s and sends an Enter trigger from the torso. The
            // loop stops on the first Hygiene loss (at most 30 rounds); the checks expect 16 to 25
            // rounds and a loss of exactly 3.
            while (jumps < 30 && pony.ponyData.Hygiene >= hygiene)
            {
                Click(trampoline.JumpButton);
                jumps++;
                Program.Run(0.6f);
                UnityHost.Trigger(trampoline.GetComponent<Collider2D>(), pony.body.Torso.GetComponent<Collider2D>(), "Enter");
            }
            Assert.InRange(jumps, 16, 25);
            Assert.True(pony.ponyData.Fun > fun);
            Assert.Equal(hygiene - 3, (int)pony.ponyData.Hygiene);

            var swing = Seat<TreeSwingAction>("TreeSwing");
            SitOn(pony, swing);
            pony.ponyData.Fun.AddValue(-5);
            fun = pony.ponyData.Fun;
            for (int push = 0; push < 4; push++)
            {
                Click(push % 2 == 0 ? swing.SwingRightButton : swing.SwingLeftButton);
                Program.Run(0.2f);
            }
            Assert.True(pony.ponyData.Fun > fun);
            Grab(pony);
            Over(pony, swing);
            Release();

            var fireplace = Object.FindObjectOfType<Fireplace>();
            Click(fireplace.UseButton);
            pony.ponyData.Fun.AddValue(-5);
            pony.ponyData.Rest.AddValue(-5);
            Assert.True(fireplace.Fire.activeSelf);
            int needs = pony.ponyData.Fun + pony.ponyData.Rest + pony.ponyData.Health;
            UnityHost.Trigger(fireplace.Fire.GetComponent<Collider2D>(), pony.body.GetComponent<Collider2D>(), "Enter");
            // A tick every 4 to 7 seconds raises a need at random: waits for the first gain.
            Assert.True(Program.RunUntil(() => pony.ponyData.Fun + pony.ponyData.Rest + pony.ponyData.Health > needs, 90f));
            Click(fireplace.UseButton);
            Assert.False(fireplace.Fire.activeSelf);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
