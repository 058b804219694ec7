/*
 * Checks the store: purchases go to billing and grant nothing until paid, free rewards pay after
 * an ad and then wait out a cooldown, paid goods are granted once and one-time buttons vanish, the
 * loading overlay gives up without an answer, and five ads unlock a green card. OpenStore boots
 * and opens the store panel. A test that needs paid answers sets answersPaid before its first
 * purchase tap. Money and gems are read from the show screen, gems as four counts.
 */
using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J13: the store sends purchases to billing, pays free rewards behind ads and unlocks green cards
    /// after five ads.
    /// </summary>
    public class StoreTests
    {
        static void OpenStore()
        {
            Game.Boot();
            Game.Run("tap Store", "wait 1");
        }

        [Fact]
        public void ARefusedPurchaseGrantsNothingAndFreeRewardsPayBehindAnAd()
        {
            Game.Boot();
            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(2);
            SceneManager.LoadScene("MainTitle");
            Game.Run("wait 1", "tap Store", "wait 1");
            // Tapping a purchase prints nothing at once and blocks the other purchase buttons
            // until billing answers a second later.
            Assert.Equal("", Game.Run("tap SmallCoin"));
            Assert.False(Game.CanTap("BigCoin"));
            Assert.Contains("billing: coin_small unpaid", Game.Run("wait 1"));
            // An unpaid answer grants no money and frees the buttons again.
            Assert.Equal("0", Game.Screen("money"));
            Assert.True(Game.CanTap("BigCoin"));

            Assert.Contains("ad: rewarded video watched", Game.Run("tap FreeCoin", "wait 2"));
            // After the rewarded video the free coin pays 620 here, then its button locks.
            Assert.Equal("620", Game.Screen("money"));
            Assert.False(Game.CanTap("FreeCoin"));
            // The timer shows five minutes, or 04:59 if a second ticked first.
            Assert.Matches("Time on text=\"(05:00|04:59)\"", Player.Show("FreeCoin"));
            Game.Run("tap FreeJam", "wait 2");
            Assert.Equal(1, ValueManager.GetInstance.GemValues.Sum());
        }

        [Fact]
        public void EachPaidPurchaseGrantsItsGoodsOnceAndDisablesOneTimeButtons()
        {
            OpenStore();
            IapManager.GetInstance.answersPaid = true;
            ValueManager values = ValueManager.GetInstance;
            Assert.Contains("billing: no_ads paid", Game.Run("tap NoAds", "wait 1"));
            Assert.True(values.NoAdsSaver.GetValue());
            Assert.Contains("NoAdsPopUp", Game.Screen("panels"));
            // With no ads bought, the free coin pays at once with no ad line, and the no-ads popup
            // closes.
            Assert.DoesNotContain("ad:", Game.Run("tap FreeCoin", "wait 3"));
            Assert.Equal("400", Game.Screen("money"));
            Assert.DoesNotContain("NoAdsPopUp", Game.Screen("panels"));

            Game.Run("tap BeginnerPackage", "wait 1");
            // The beginner package adds 10000 money and five gems of each color.
            Assert.Equal("10400", Game.Screen("money"));
            Assert.Equal("5 5 5 5", Game.Screen("gems"));
            Game.Run("tap SmallCoin", "wait 1", "tap MiddleCoin", "wait 1", "tap BigCoin", "wait 1");
            // The three coin packs together add 95000.
            Assert.Equal("105400", Game.Screen("money"));
            Game.Run("tap JamPackage", "wait 1", "tap RedJamPackage", "wait 1", "tap YellowJamPackage", "wait 1",
                "tap BlueJamPackage", "wait 1", "tap GreenJamPackage", "wait 1");
            // The general gem package and the four color packages raise each color to 25, and the
            // upgrade panel shows 25%▲ for the first.
            Assert.Equal("25 25 25 25", Game.Screen("gems"));
            Assert.Equal("25%▲", Game.Find<TitleUIPannel>().myUpgradePanel.GemValueTexts[0].text);

            Game.Run("tap GreenPackage", "wait 3");
            // The green package adds five green gems and makes green usable in all three
            // categories at level 10, read from the fourth color entry.
            Assert.Equal("25 25 25 30", Game.Screen("gems"));
            for (int c = 0; c < 3; c++)
            {
                Assert.True(GameControllUIPanel.GetInstance.GetIsUsableCard((CardCategory)c, ColorEnum.Green));
                Assert.Equal(10, GameControllUIPanel.GetInstance.unitCardSlots[c].DB_DropCardDatas.colorContentsInfos[3].Level);
            }
            Assert.True(Game.CanTap("SkillGreenLevelUp"));
            Game.Run("tap Store", "wait 1");
            // After reopening the store, none of these one-time packages can be tapped, and
            // restore finds nothing.
            Assert.False(Game.CanTap("NoAds") || Game.CanTap("BeginnerPackage") || Game.CanTap("GreenPackage"));
            Assert.Contains("billing: restore found no purchases", Game.Run("tap Restore"));
        }

        [Fact]
        public void TheLoadingOverlayGivesUpAfterSevenSecondsWithoutAnAnswer()
        {
            OpenStore();
            Game.Run("tap GreenJamPackage");
            // Deactivating IapManager keeps any answer from arriving, so only the overlay's
            // timeout can close it: still up at 6.5 seconds, gone by 7.5, and no gems granted.
            IapManager.GetInstance.gameObject.SetActive(false);
            Game.Run("wait 6.5");
            Assert.Contains("LoadingPanel", Game.Screen("panels"));
            Game.Run("wait 1");
            Assert.DoesNotContain("LoadingPanel", Game.Screen("panels"));
            Assert.Equal("0 0 0 0", Game.Screen("gems"));
        }

        [Fact]
        public void AFreeRewardUnlocksOnlyAfterMoreThanItsCooldownHasPassed()
        {
            OpenStore();
            Game.Run("tap FreeJam", "wait 1");
            // A shift of 590 seconds keeps the button locked; 11 more, 601 in all, unlock it.
            ValueManager.AddSeconds("FreeJamTimer", -590);
            Game.Run("wait 0.1");
            Assert.False(Game.CanTap("FreeJam"));
            ValueManager.AddSeconds("FreeJamTimer", -11);
            Game.Run("wait 0.1");
            Assert.True(Game.CanTap("FreeJam"));
        }

        [Fact]
        public void TheFifthAdUnlocksTheGreenCardAndShowsItOnTheUpgradePanel()
        {
            OpenStore();
            // Four ad taps count 4/5 and leave the green build card locked.
            Game.Run(Enumerable.Repeat("tap GreenBuildAD", 4).ToArray());
            Assert.Contains("Stack on text=\"4/5\"", Player.Show("GreenBuildAD"));
            Assert.False(GameControllUIPanel.GetInstance.GetIsUsableCard(CardCategory.Build, ColorEnum.Green));
            // The fifth tap unlocks it and opens the upgrade panel, where only the build category
            // offers a green equip, and the ad button is gone from the store.
            Game.Run("tap GreenBuildAD", "wait 1");
            Assert.True(GameControllUIPanel.GetInstance.GetIsUsableCard(CardCategory.Build, ColorEnum.Green));
            Assert.Contains("UpgradePanel", Game.Screen("panels"));
            Assert.True(Game.CanTap("BuildGreenEquip"));
            Assert.False(Game.CanTap("UnitGreenEquip"));
            Game.Run("tap Store", "wait 1");
            Assert.False(Game.CanTap("GreenBuildAD"));
        }
    }
}
