/*
 * Tests of the mine scene, where each tap presses the pick and lowers the ore's Hardness from 100.
 * Crossing a stage threshold changes the ore's condition and releases a coin, which flies to the
 * MasterOfCoin counter before Coins counts it. With enough coins, the upgrade button buys the next
 * pick type, which hits harder and pays more per coin. Setting
 * GameData.MineWorkData.CurrentOreHardness before GoTo stands for an ore loaded from a save.
 */
using Assets.Scripts.Coins;
using Assets.Scripts.MineWork;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shop
{
    public class MineTests : ShopGame
    {
        /// <summary>
        /// Found anew on every read, so after a scene change it returns the pick in the current
        /// scene.
        /// </summary>
        static Pick Pick
        {
            get { return Object.FindObjectOfType<Pick>(); }
        }

        static Ore Ore
        {
            get { return Object.FindObjectOfType<Ore>(); }
        }

        /// <summary>
        /// Each tap is a mouse-down on the pick followed by 0.1 s of play, so the hit is handled
        /// before the next one.
        /// </summary>
        static void Tap(int times)
        {
            for (int i = 0; i < times; i++)
            {
                UnityHost.MouseDown(Pick.gameObject);
                Program.Run(0.1f);
            }
        }

        [Fact]
        public void CoinFromASourceFliesToTheCounterAndAddsItsValueOnce()
        {
            Play();
            // 499 coins leaves the counter one coin short of 500, the price the next test reads on
            // the upgrade button.
            MasterOfCoin.Instance.Value.AddValue(499);
            GoTo("MineButton", Layouts.MineWorkScene);
            // At the first pick's 5 per tap, five taps take the ore from 100 to 75 and cross the
            // first stage, which releases one coin.
            Tap(5);
            var coin = Object.FindObjectOfType<Coin>();
            Assert.NotNull(coin);
            float y = coin.transform.position.y;
            Program.Run(0.4f);
            // The coin rises while in flight, and Coins stays at 499 until it arrives.
            Assert.True(coin.transform.position.y > y);
            Assert.Equal(499, Coins);

            // The coin adds its value of 1 when it arrives within three seconds. Because of the
            // later checks, the count is added once only.
            Assert.True(Program.RunUntil(() => Coins == 500, 3f));
            Assert.False(coin.gameObject.activeSelf);
            // On arrival the coin is switched off and placed under the MasterOfCoin.
            Assert.Same(MasterOfCoin.Instance.transform, coin.transform.parent);
            Assert.Equal("500", CoinDisplay.Instance.Text.text);
            Assert.Equal("+1", CoinDisplay.Instance.ValueChangedLabel.text);
            // A change while the label shows waits for it to hide.
            Program.Click("UpgradePickButton");
            // The counter text shows the new total at once, while the change label still shows the
            // earlier "+1".
            Assert.Equal("0", CoinDisplay.Instance.Text.text);
            Assert.Equal("+1", CoinDisplay.Instance.ValueChangedLabel.text);
            Assert.True(Program.RunUntil(() => CoinDisplay.Instance.ValueChangedLabel.text == "-500", 3f));
            WaitForCoins();
            Assert.Equal(0, Coins);
            Assert.Equal(0, StableData.CurrentCoinNumber);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PickBreaksTheOreForCoinsAndTheBetterPickIsBoughtAndSaved()
        {
            Play();
            MasterOfCoin.Instance.Value.AddValue(499);
            GoTo("MineButton", Layouts.MineWorkScene);
            // A fresh ore shows a maximum of 100, and 499 coins cannot buy the upgrade.
            Assert.Equal("100", Ore.MaxValueText.text);
            Assert.False(Pick.PickUIUpgradeButton.interactable);

            Tap(1);
            // A tap starts the pick's swing (the lerper rises above 0), takes 5 hardness, and sets
            // the coin value at 1; after a second of play the swing is back at 0.
            Assert.True(Pick.Lerper.Value > 0);
            Assert.Equal(95, (int)Ore.Hardness);
            Assert.Equal(1, Ore.CoinSource.Value);
            Program.Run(1f);
            Assert.Equal(0, Pick.Lerper.Value);

            // 20 taps of 5: three stages crossed (a coin each), then 0 pays double and refills.
            Tap(19);
            WaitForCoins();
            // Three crossed stages at 1 coin each, plus 2 for reaching 0, gives 499 + 5 = 504.
            Assert.Equal(499 + 3 + 2, Coins);
            Assert.Equal(100, (int)Ore.Hardness);
            Assert.Equal("100", Ore.CurrentValueText.text);
            Assert.Equal(100, GameData.MineWorkData.CurrentOreHardness);
            Assert.Equal(0, Ore.CurrentConditionIndex);
            Assert.True(Ore.Conditions[0].activeSelf && !Ore.Conditions[3].activeSelf);

            Assert.True(Pick.PickUIUpgradeButton.interactable);
            Assert.Equal("500@", Pick.PickUIPrice.text);
            Program.Click("UpgradePickButton");
            // Buying the pick costs 500, so 504 leaves 4, and the next price of 1000 is out of
            // reach.
            Assert.Equal(4, Coins);
            Assert.Equal("Stone", Pick.CurrentPickType.Name);
            Assert.True(Pick.CurrentPickType.gameObject.activeSelf && !Pick.PickTypes[0].gameObject.activeSelf);
            Assert.Equal("1000@", Pick.PickUIPrice.text);
            Assert.False(Pick.PickUIUpgradeButton.interactable);
            // With the stone pick, three taps take the refilled ore from 100 to 70, which is 10
            // per tap, and its coins are worth 2.
            Tap(3);
            Assert.Equal(70, (int)Ore.Hardness);
            Assert.Equal(2, Ore.CoinSource.Value);

            // Going back home before SaveAndPlayAgain makes the reload start from the home scene.
            GoTo("HomeButton", Layouts.HomeSceneName);
            SaveAndPlayAgain();
            GoTo("MineButton", Layouts.MineWorkScene);
            Assert.Equal(70, (int)Ore.Hardness);
            // Hardness is shown padded to three digits, and 70 falls in stage 1.
            Assert.Equal("070", Ore.CurrentValueText.text);
            Assert.Equal(1, Ore.CurrentConditionIndex);
            Assert.True(Ore.Conditions[1].activeSelf);
            Assert.Equal("Stone", Pick.CurrentPickType.Name);
            Assert.Empty(UnityHost.Exceptions);
        }

        /// <summary>
        /// The ore's stages: each quarter lost moves one stage and pays a coin (a hit across two
        /// thresholds moves one); the last stage holds until 0; a saved hardness gives its stage.
        /// </summary>
        [Theory]
        [InlineData(24, 0, 0)]
        [InlineData(25, 1, 1)]
        [InlineData(60, 1, 1)]
        [InlineData(99, 1, 1)]
        public void OreStageFollowsTheHardnessLost(int damage, int stage, int coins)
        {
            Play();
            GoTo("MineButton", Layouts.MineWorkScene);
            // With the first pick's damage set to the whole amount, one tap does all of it.
            // Example: 60 takes 100 to 40 and crosses 75 and 50, yet moves one stage and pays one
            // coin; 99 leaves 1 and still stops at stage 1.
            Pick.PickTypes[0].Damage = damage;
            Tap(1);
            WaitForCoins();
            Assert.Equal(stage, Ore.CurrentConditionIndex);
            Assert.Equal(coins, Coins);
            Assert.Equal(100 - damage, GameData.MineWorkData.CurrentOreHardness);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AnOreSavedOnAStageBorderReloadsOnThatStageAndTheNextTapPaysNothing()
        {
            Play();
            // A saved 50 sits exactly on a border and loads on stage 2. A 5-point tap to 45
            // crosses nothing, so the stage stays the same and no coin is paid.
            GameData.MineWorkData.CurrentOreHardness = 50;
            GoTo("MineButton", Layouts.MineWorkScene);
            Assert.Equal(2, Ore.CurrentConditionIndex);
            Tap(1);
            WaitForCoins();
            Assert.Equal(2, Ore.CurrentConditionIndex);
            Assert.Equal(0, Coins);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Theory]
        [InlineData(100, 0)]
        [InlineData(74, 1)]
        [InlineData(30, 2)]
        [InlineData(1, 3)]
        public void SavedHardnessGivesItsStage(int hardness, int stage)
        {
            Play();
            // Example: 74 is below the 75 border and loads on stage 1; 30 is below 50 and loads on
            // stage 2; 1 is on the last stage, 3.
            GameData.MineWorkData.CurrentOreHardness = hardness;
            GoTo("MineButton", Layouts.MineWorkScene);
            Assert.Equal(stage, Ore.CurrentConditionIndex);
            Assert.True(Ore.Conditions[stage].activeSelf);
            Assert.Equal(hardness, (int)Ore.Hardness);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
