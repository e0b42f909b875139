/*
 * Tests pony dialogue through the talk window and directly through the dialog tree. It checks
 * which reply each phrase gets and how much it changes Fun. It also checks that a phrase repeated
 * straight after itself gets the already-talked reply, and that the window closes when the pony
 * sleeps or leaves. A bubble shows one of several variants of a reply, so it is matched against
 * the whole localised list.
 */
using System.Linq;
using Assets.Scripts.Pony.ObjectActions;
using Host;
using Ponies.DialogTrees;
using Ponies;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Locations
{
    public class TalkTests : Game
    {
        /// <summary>
        /// The text for "PonyDialog.Pony." plus the key holds variants separated by '_'; for
        /// example "ILoveYou_Normal_Ans" gives every text the bubble may show.
        /// </summary>
        static string[] Replies(string key)
        {
            return LanguageManager.Instance.GetTextValue("PonyDialog.Pony." + key).Split('_');
        }

        static string Bubble(Pony pony)
        {
            // Takes the first phrase bubble aimed at this pony; First throws if none is shown.
            return Object.FindObjectsOfType<PonyPhrase>().First(phrase => phrase.target == pony).text.text;
        }

        /// <summary>
        /// Clicks the talk window's button of that phrase.
        /// </summary>
        static void Say(string key)
        {
            // A click with null event data sends the button's click, as the player's tap would.
            Object.FindObjectsOfType<PlayerPhraseButtonUI>().First(button => button.phraseKey == key).GetComponent<Button>().OnPointerClick(null);
        }

        [Fact]
        public void TheTalkWindowGetsRepliesChangesFunOnceAndClosesWhenThePonySleeps()
        {
            var pony = Play();
            pony.ponyData.Fun.CurrentValue = 5;
            Program.Click("TalkButton");
            Program.Run(0.5f);

            var buttons = Object.FindObjectsOfType<PlayerPhraseButtonUI>();
            Assert.Equal(6, buttons.Length);
            Assert.Contains(buttons, button => button.GetComponentInChildren<Text>().text == "I love you!");
            Assert.Same(pony, PonyDialogWindowUI.instance.pony);

            // ILoveYou adds 2 Fun (5 to 7). Repeating it gives AlreadyTalk and no change.
            // YouAreBad takes 3 (7 to 4).
            Say("PonyDialog.Player.ILoveYou");
            Assert.Equal(7, (int)pony.ponyData.Fun);
            Assert.Contains(Bubble(pony), Replies("ILoveYou_Normal_Ans"));
            Say("PonyDialog.Player.ILoveYou");
            Assert.Equal(7, (int)pony.ponyData.Fun);
            Assert.Contains(Bubble(pony), Replies("AlreadyTalk"));
            Say("PonyDialog.Player.YouAreBad");
            Assert.Equal(4, (int)pony.ponyData.Fun);
            Assert.Contains(Bubble(pony), Replies("YouAreBad_Ans"));

            // Sleep must close the window: the pony is cleared, the buttons are destroyed and the
            // window is hidden.
            pony.SetState(State.Sleep);
            Program.Run(1f);
            Assert.Null(PonyDialogWindowUI.instance.pony);
            Assert.Empty(Object.FindObjectsOfType<PlayerPhraseButtonUI>());
            Assert.False(PonyDialogWindowUI.instance.Lerper.ShownObject.activeSelf);

            pony.SetState(State.Idle);
            Program.Click("TalkButton");
            Assert.Same(pony, PonyDialogWindowUI.instance.pony);
            // The pony leaving through the door action also closes the window.
            SitOn(pony, GameObject.Find("YardDoorAction").GetComponent<ChangeLocationAction>());
            Assert.Null(PonyDialogWindowUI.instance.pony);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void EachPhraseGetsTheReplyForThePonysFunOrSatiety()
        {
            var pony = Play();
            // The cases put the thresholds at Fun 8 for high, 5 to 7 for normal and 4 for low, and
            // Satiety 8 for high and 7 for normal.
            var cases = new (string phrase, int fun, int satiety, string reply)[]
            {
                ("Hello", 5, 5, "Hello_Ans"),
                ("HowAreYou", 8, 5, "HowAreYou_High_Ans"),
                ("HowAreYou", 7, 5, "HowAreYou_Normal_Ans"),
                ("HowAreYou", 5, 5, "HowAreYou_Normal_Ans"),
                ("HowAreYou", 4, 5, "HowAreYou_Low_Ans"),
                ("DoYouWantToEat", 5, 8, "DoYouWantToEat_High_Ans"),
                ("DoYouWantToEat", 5, 7, "DoYouWantToEat_Normal_Ans"),
                ("LetsPlay", 8, 5, "LetsPlay_High_Ans"),
                ("LetsPlay", 7, 5, "LetsPlay_Normal_Ans"),
                // Fun is raised before the reply is chosen: 6 + 2 gets the high reply.
                ("ILoveYou", 6, 5, "ILoveYou_High_Ans"),
                ("ILoveYou", 5, 5, "ILoveYou_Normal_Ans"),
                ("YouAreBad", 5, 5, "YouAreBad_Ans"),
            };
            foreach (var c in cases)
            {
                pony.ponyData.Fun.CurrentValue = c.fun;
                pony.ponyData.Satiety.CurrentValue = c.satiety;
                // A new Dialog_0 for each case keeps a phrase from the case before from counting
                // as a repeat.
                var dialog = new Dialog_0(pony);
                dialog.InitTree();
                dialog.EnterPhrase("PonyDialog.Player." + c.phrase);
                Assert.Contains(Bubble(pony), Replies(c.reply));
            }
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void OnlyTheSamePhraseTwiceInARowGetsTheAlreadyTalkedReply()
        {
            var pony = Play();
            // Starting from Fun 2, the first ILoveYou raises it to 4. The two repeats get
            // AlreadyTalk and leave it at 4.
            pony.ponyData.Fun.CurrentValue = 2;
            pony.dialogTree.EnterPhrase("PonyDialog.Player.ILoveYou");
            pony.dialogTree.EnterPhrase("PonyDialog.Player.ILoveYou");
            pony.dialogTree.EnterPhrase("PonyDialog.Player.ILoveYou");
            Assert.Contains(Bubble(pony), Replies("AlreadyTalk"));
            Assert.Equal(4, (int)pony.ponyData.Fun);

            // Hello in between ends the repeat, so ILoveYou counts again: 4 + 2 gives 6, which
            // gets the normal reply.
            pony.dialogTree.EnterPhrase("PonyDialog.Player.Hello");
            pony.dialogTree.EnterPhrase("PonyDialog.Player.ILoveYou");
            Assert.Contains(Bubble(pony), Replies("ILoveYou_Normal_Ans"));
            Assert.Equal(6, (int)pony.ponyData.Fun);
        }
    }
}
