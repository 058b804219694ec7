/*
 * Checks rules that need no played frames: how stage numbers past the loop map back to scenes and
 * raise the level, how nexus HP and upgrade price grow, and how savers read and write by key. The
 * constructor resets the host before each test, and the assembly attribute stops tests from
 * running in parallel, since they share the host, its singletons and the console that Game.Run
 * redirects.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Rules the jobs rest on that need no frames.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void StagesPastTheLoopEndCycleThroughSixToFortySixWithAHigherLevel()
        {
            GameManager game = new GameObject().AddComponent<GameManager>();
            game.loopStageLevels = new[] { 0, 1, 2 };
            // Numbers up to 46 map to themselves; 47 starts the loop over at 6 and 88 starts it
            // again, so one pass covers the 41 stages 6 to 46, while RealStageValue keeps the raw
            // 47.
            Assert.Equal(46, game.GetStageNumber(46));
            Assert.Equal(6, game.GetStageNumber(47));
            Assert.Equal(47, game.RealStageValue);
            Assert.Equal(46, game.GetStageNumber(87));
            Assert.Equal(6, game.GetStageNumber(88));
            // Each pass through the loop adds one level: 46 adds none, 47 adds 1, 88 adds 2.
            game.SetPlusLevelValue(46);
            Assert.Equal(0, game.PlusLevelValue);
            game.SetPlusLevelValue(47);
            Assert.Equal(1, game.PlusLevelValue);
            game.SetPlusLevelValue(88);
            Assert.Equal(2, game.PlusLevelValue);
        }

        [Fact]
        public void NexusHpAndPriceGrowLinearlyWithLevel()
        {
            FiledObjectManager field = new GameObject().AddComponent<FiledObjectManager>();
            field.NexusInfoSetting(new NexusStatus { Level1Hp = 500, HpGrowthRate = 0.1f }, new LvUpPrice { Level1Price = 300, PriceGrowthRate = 0.1f });
            // HP counts growth from level 0 and price from level 1: levelToHP(3) is 500 × (1 + 0.1
            // × 3) = 650 and levelToPrice(3) is 300 × (1 + 0.1 × 2) = 360.
            Assert.Equal(500f, field.levelToHP(0));
            Assert.Equal(650f, field.levelToHP(3), 3);
            Assert.Equal(300, field.levelToPrice(1));
            Assert.Equal(360, field.levelToPrice(3));
        }

        [Fact]
        public void SaversReadTheirDefaultUntilWrittenAndAddOnTop()
        {
            IntSaver money = Host.Inspector.IntSaver("Money", 7);
            Assert.Equal(7, money.GetValue());
            money.PlusValue(5);
            Assert.Equal(12, money.GetValue());
            money.SetValue(3);
            // A saver made again under the same key reads the value written through the first, so
            // savers share storage by key.
            Assert.Equal(3, Host.Inspector.IntSaver("Money").GetValue());

            BoolSaver sound = Host.Inspector.BoolSaver("BGM", true);
            Assert.True(sound.GetValue());
            sound.SetValue(false);
            Assert.False(sound.GetValue());
            Assert.False(Host.Inspector.BoolSaver("Unset", false).GetValue());
        }
    }
}
