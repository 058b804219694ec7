/*
 * Exercises the upgrade panel. OpenUpgrades boots the game, grants coins and opens the upgrade
 * tab; taps then buy card, cooldown and castle levels, and the tests check the money readout and
 * card labels. Line reads a single child's line from a card's Player.Show dump. The price methods
 * and a cooldown slot's level saver are also called directly.
 */
using System.Linq;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J12: the upgrade panel spends coins on card levels, cooldown levels, the castle and equip swaps.
    /// </summary>
    public class UpgradeTests
    {
        /// <summary>
        /// The match needs the child name followed by a space, so looking up Level does not pick
        /// the LevelUpText line.
        /// </summary>
        static string Line(string card, string child)
        {
            return Player.Show(card).Split('\n').First(l => l.Trim().StartsWith(child + " ")).Trim();
        }

        static void OpenUpgrades(int coins)
        {
            Game.Boot();
            ValueManager.GetInstance.MoneyPlus(coins, true);
            Game.Run("tap UpgradeTab", "wait 1");
        }

        [Fact]
        public void CardCooldownAndCastleUpgradesTakeCoinsAndRefuseWhenShort()
        {
            // From 500 coins the first red level-up costs 200, leaving 300 with a next price of
            // 300. That buys Level.3 and leaves 0, so the third tap is refused, and the cooldown
            // and castle taps at 0 coins leave both at Level.1.
            OpenUpgrades(500);
            Game.Run("tap UnitRedLevelUp");
            Assert.Equal("300", Game.Screen("money"));
            Assert.Equal("Level on text=\"Level.2\"", Line("UnitRedCard", "Level"));
            Assert.Equal("Price on text=\"300\"", Line("UnitRedCard", "Price"));
            Game.Run("tap UnitRedLevelUp", "tap UnitRedLevelUp");
            Assert.Equal("0", Game.Screen("money"));
            Assert.Equal("Level on text=\"Level.3\"", Line("UnitRedCard", "Level"));
            Game.Run("tap UnitCoolTime", "tap CastleUpgrade");
            Assert.Equal("0", Game.Screen("money"));
            Assert.Equal("Level on text=\"Level.1\"", Line("UnitCoolTime", "Level"));
            Assert.Equal("CastleLevel on text=\"Level.1\"", Line("CastlePanel", "CastleLevel"));

            ValueManager.GetInstance.MoneyPlus(20000, true);
            // Sixteen taps take the cooldown to Level Max with a 1 s spawn time; the expected
            // balance is 20000 − 2250 − 7875 = 9875.
            Game.Run(Enumerable.Repeat("tap UnitCoolTime", 16).ToArray());
            Assert.Equal((20000 - 15 * 150 - 75 * 105).ToString(), Game.Screen("money"));
            Assert.Equal("LevelUpText on text=\"Level Max\"", Line("UnitCoolTime", "LevelUpText"));
            Assert.Equal("Spawn on text=\"SPAWN:1s\"", Line("UnitCoolTime", "Spawn"));

            // Castle level 2 gives the player's nexus 1250 HP in stage 1.
            Game.Run("tap CastleUpgrade");
            Assert.Equal("CastleLevel on text=\"Level.2\"", Line("CastlePanel", "CastleLevel"));
            Game.Run("tap StageTab", "wait 1", "tap Stage1", "tap Stage1", "wait 5");
            Assert.StartsWith("1250/1250 ", Game.Screen("nexus"));
        }

        [Fact]
        public void AnEquipSwapChangesTheRolledColoursAndUpgradesStillWork()
        {
            OpenUpgrades(1000);
            // The green equip button cannot be tapped until GreenUnitAD has been tapped five times
            // in the store. After green is equipped and swapped in for red, a green level-up costs
            // 200, taking 1000 down to 800.
            Assert.False(Game.CanTap("UnitGreenEquip"));
            Game.Run("tap Store", "wait 1");
            Game.Run(Enumerable.Repeat("tap GreenUnitAD", 5).ToArray());
            Game.Run("wait 1", "tap UnitGreenEquip");
            Assert.True(Game.CanTap("UnitRedSwap"));
            Game.Run("tap UnitRedSwap", "tap UnitGreenLevelUp");
            Assert.Equal("800", Game.Screen("money"));
            Assert.Equal("Check off sprite=Check", Line("UnitRedCard", "Check"));
            Assert.Equal("Check on sprite=Check", Line("UnitGreenCard", "Check"));

            Game.PlayStage(1);
            Game.Run("wait 30");
            // After 30 s in stage 1, the first slot's cards include green and no red.
            string cards = Game.Screen("cards 0");
            Assert.Contains("Green", cards);
            Assert.DoesNotContain("Red", cards);
        }

        [Fact]
        public void CardPricesGrowFromEachCategoryBaseAndCooldownsShareOneCurve()
        {
            Game.Boot();
            UpgradePanel panel = Game.Find<TitleUIPannel>().myUpgradePanel;
            // A Unit card at level 0 costs 200, a Build card at level 2 costs 500, a Skill card at
            // level 3 costs 750, and that Skill card's cooldown upgrade costs 375, half as much.
            Assert.Equal(200, panel.CalculateUpgradePrice(CardCategory.Unit, 0));
            Assert.Equal(500, panel.CalculateUpgradePrice(CardCategory.Build, 2));
            Assert.Equal(750, panel.CalculateUpgradePrice(CardCategory.Skill, 3));
            Assert.Equal(375, panel.CalculateCoolTimeUpgradePrice(CardCategory.Skill, 3));
            Assert.Equal("Price on text=\"250\"", Line("BuildBlueCard", "Price"));
        }

        [Fact]
        public void CooldownShrinksPerLevelButNeverBelowOneSecond()
        {
            Game.Boot();
            UnitCardSlot skill = GameControllUIPanel.GetInstance.unitCardSlots[2];
            // At cooldown level 5, slot 2 waits 7 s; at level 40 the cooldown is held at 1 s and
            // the slot reports max level.
            skill.CoolTimeLevelValueSaver.SetValue(5);
            skill.SetCoolTimeByLevel();
            Assert.Equal(7f, skill.nowCoolTimeValue, 3);
            Assert.True(skill.CheckIsNotMaxLevel());
            skill.CoolTimeLevelValueSaver.SetValue(40);
            skill.SetCoolTimeByLevel();
            Assert.Equal(1f, skill.nowCoolTimeValue);
            Assert.False(skill.CheckIsNotMaxLevel());
        }
    }
}
