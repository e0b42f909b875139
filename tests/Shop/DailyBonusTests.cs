/*
 * Tests of the daily bonus calendar, each run against a TimeServer whose Date header gives the day
 * the game sees. Creating the server before Play matters, because its constructor points
 * NetworkDateTime.Address at itself; Dispose points it back at the closed local port. A test
 * plays, checks whether the "Calendar" object exists, claims with GetRewardButton, then checks
 * Coins and the saved streak fields LastDailyRewardIndex and DailyRewardDay. Moving server.Today
 * and calling SaveAndPlayAgain stands for coming back on a later day.
 */
using System;
using System.Globalization;
using Assets.Scripts.DailyGift;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shop
{
    public class DailyBonusTests : ShopGame
    {
        /// <summary>
        /// Kind is Utc, so TimeServer's ToUniversalTime leaves the value as it is and the Date
        /// header carries exactly this instant.
        /// </summary>
        static readonly DateTime Start = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The controller is looked up on every call, so the lookup reads the scene loaded now and
        /// not one left over from before SaveAndPlayAgain.
        /// </summary>
        static DailyBonusItem Day(int index)
        {
            return UnityEngine.Object.FindObjectOfType<DailyBonusController>().Items[index];
        }

        [Fact]
        public void CalendarPaysTheDayAndTheNextDayContinuesTheStreak()
        {
            // Leaving the using block disposes the server, which sends NetworkDateTime back to the
            // closed port before the exception check.
            using (var server = new TimeServer(Start))
            {
                Play();
                Assert.True(Shown("Calendar"));
                // On a first visit the highlighted reward is day 0's, shown as "10@", and the
                // tomorrow marker sits on day 1.
                Assert.Equal("10@", GameObject.Find("TodayBonusText").GetComponent<Text>().text);
                Assert.True(Day(0).TodayText.gameObject.activeSelf);
                Assert.True(Day(1).TomorrowText.gameObject.activeSelf);
                // The second click tests that claiming is one-off: Coins stays at 10 after both
                // clicks.
                Program.Click("GetRewardButton");
                Program.Click("GetRewardButton");
                // One second of play gives the calendar time to close before the check that it is
                // gone.
                Program.Run(1f);
                Assert.False(Shown("Calendar"));
                Assert.Equal(10, Coins);
                Assert.Equal(0, StableData.LastDailyRewardIndex);
                // The claim day is stored as a string that parses back to Start under the
                // invariant culture.
                Assert.Equal(Start, DateTime.Parse(StableData.DailyRewardDay, CultureInfo.InvariantCulture));
                Assert.Equal(DateTimeKind.Utc, NetworkDateTime.GetNistDateTime().Kind);

                // Moving the served day forward by one is the next day's visit.
                server.Today = Start.AddDays(1);
                SaveAndPlayAgain();
                Assert.True(Shown("Calendar"));
                Assert.Equal("20@", GameObject.Find("TodayBonusText").GetComponent<Text>().text);
                Assert.True(Day(1).TodayText.gameObject.activeSelf);
                Assert.True(Day(1).Checked.gameObject.activeSelf && Day(0).Checked.gameObject.activeSelf);
                Assert.True(Day(2).Unchecked.gameObject.activeSelf);
                Program.Click("GetRewardButton");
                // 10 from day 0 plus 20 from day 1 gives 30.
                Assert.Equal(30, Coins);
                Assert.Equal(1, StableData.LastDailyRewardIndex);
                // Each Play asks the server once, so the two visits make at least two requests.
                Assert.True(server.Requests >= 2);
            }
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// The streak's branches, days after the streak began with the last day claimed: the same
        /// day or a claimed day shows nothing; the next day continues; a missed day or the day
        /// after the last one starts again at day 1.
        /// </summary>
        [Theory]
        [InlineData(0, 0, -1)]
        [InlineData(2, 2, -1)]
        [InlineData(1, 0, 1)]
        [InlineData(3, 1, 0)]
        [InlineData(7, 6, 0)]
        public void StreakContinuesOrStartsAgain(int daysPassed, int lastClaimed, int expectedDay)
        {
            // Example (3, 1, 0): the streak began at Start and day index 1 was claimed, so day
            // index 2 was due on day 2. On day 3 that day is missed and the streak starts again at
            // index 0.
            using (new TimeServer(Start.AddDays(daysPassed)))
            {
                Play();
                // These fields are written after the first Play and reach the game only through
                // the save and reload on the next line.
                StableData.DailyRewardDay = Start.ToString(CultureInfo.InvariantCulture);
                StableData.LastDailyRewardIndex = lastClaimed;
                SaveAndPlayAgain();
                Assert.Equal(expectedDay >= 0, Shown("Calendar"));
                if (expectedDay >= 0)
                {
                    Assert.True(Day(expectedDay).TodayText.gameObject.activeSelf);
                    Program.Click("GetRewardButton");
                    // The first Play claims nothing, so Coins equals only the reward of the day
                    // claimed here.
                    Assert.Equal(Layouts.DailyRewards[expectedDay], Coins);
                    Assert.Equal(expectedDay, StableData.LastDailyRewardIndex);
                    // Day 1 begins a new streak on today's date.
                    var streakStart = expectedDay == 0 ? Start.AddDays(daysPassed) : Start;
                    Assert.Equal(streakStart, DateTime.Parse(StableData.DailyRewardDay, CultureInfo.InvariantCulture));
                }
            }
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void NoCalendarWithoutTheNetworkOrAnAnswer()
        {
            using (var server = new TimeServer(Start))
            {
                // Set before Play so the game sees no network from the start; zero requests then
                // shows it never asks the server.
                UnityHost.InternetReachability = NetworkReachability.NotReachable;
                Play();
                Assert.False(Shown("Calendar"));
                Assert.Equal(0, server.Requests);
            }
            // Reachable but nothing answers: neither a first visit nor a streak under way shows it.
            UnityHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SaveAndPlayAgain();
            Assert.False(Shown("Calendar"));
            // A streak under way gives a saved claim day, and it still shows nothing without an
            // answer.
            StableData.DailyRewardDay = Start.ToString(CultureInfo.InvariantCulture);
            SaveAndPlayAgain();
            Assert.False(Shown("Calendar"));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AStreakBegunInOneCultureGoesOnInAnother()
        {
            // The culture is kept and restored in finally, so later tests run in the culture they
            // started with.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                using (var server = new TimeServer(Start))
                {
                    CultureInfo.CurrentCulture = new CultureInfo("en-US");
                    Play();
                    Program.Click("GetRewardButton");
                    server.Today = Start.AddDays(1);
                    // The claim day was saved while en-US was the culture. Day 1 being today under
                    // de-DE shows the saved date is read the same way in both cultures.
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                    SaveAndPlayAgain();
                    Assert.True(Shown("Calendar"));
                    Assert.True(Day(1).TodayText.gameObject.activeSelf);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
