using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J7: the enemy nexus's waves and the other spawners stages hold.
    /// </summary>
    public class WaveTests
    {
        static PoolManagerAndFloat Wave(ColorEnum color, float genTime)
        {
            return new PoolManagerAndFloat { category = CardCategory.Unit, GenColor = color, GenSize = SizeEnum.small, genTime = genTime };
        }

        static ColorEnum Color(DestroyableUnit unit)
        {
            return ((AIUnit)unit.myAiUnit).myColor;
        }

        /// <summary>
        /// Stage 10 holds an AIMaker for a red and a green building, a RandomGenerator every 10 s
        /// and the nexus's pattern waves beside them.
        /// </summary>
        [Fact]
        public void AStageFillsWithTheNexusWavesAndItsOtherSpawners()
        {
            Game.Boot();
            Game.PlayStage(10);
            Assert.Contains("RedBuild-small", Game.Screen("units enemy"));
            Assert.Contains("GreenBuild-small", Game.Screen("units enemy"));
            Assert.StartsWith("MakerRed off", Host.Player.Show("MakerRed"));

            List<(float time, DestroyableUnit unit, Vector3 at)> spawns = Field.Spawns(20);
            List<float> random = spawns.Where(s => s.at.z >= 30 && s.at.z <= 50 && System.Math.Abs(s.at.x) <= 30).Select(s => s.time).ToList();
            Assert.Equal(2, random.Count);
            Assert.Equal(10f, random[1] - random[0], 1);
            Assert.True(spawns.Count(s => s.at.z >= 62 && s.at.z <= 70) >= 2);
        }

        /// <summary>
        /// Pattern waves come in the list's order, each after the one before has waited its time;
        /// past the end they start over only when looped.
        /// </summary>
        [Theory]
        [InlineData(true, new[] { ColorEnum.Red, ColorEnum.Blue, ColorEnum.Yellow, ColorEnum.Red, ColorEnum.Blue, ColorEnum.Yellow })]
        [InlineData(false, new[] { ColorEnum.Red, ColorEnum.Blue, ColorEnum.Yellow })]
        public void TheNexusSendsPatternWavesInOrderAndStopsAtTheEndUnlessLooped(bool loop, ColorEnum[] order)
        {
            Field.QuietStage();
            AINexus nexus = Game.Find<StageManager>().EnemyNexus;
            nexus.isRandomGen = false;
            nexus.isLoop = loop;
            nexus.myGenInfos = new[] { Wave(ColorEnum.Red, 1), Wave(ColorEnum.Blue, 1), Wave(ColorEnum.Yellow, 1) };
            nexus.GenStart();

            Assert.Equal(order, Field.Spawns(6.5f).Select(s => Color(s.unit)));
        }

        /// <summary>
        /// Random waves pick any entry and wait its time before it comes, on a random spot of the
        /// nexus's spawn rectangle (40 by 8 around 14 in front of it).
        /// </summary>
        [Fact]
        public void TheNexusSendsRandomWavesEachAfterItsOwnTimeInsideItsSpawnArea()
        {
            Field.QuietStage();
            AINexus nexus = Game.Find<StageManager>().EnemyNexus;
            nexus.myGenInfos = new[] { Wave(ColorEnum.Red, 1), Wave(ColorEnum.Blue, 2.5f) };
            float start = Time.time + 1;
            nexus.GenStart();

            List<(float time, DestroyableUnit unit, Vector3 at)> spawns = Field.Spawns(20);
            Assert.Contains(spawns, s => Color(s.unit) == ColorEnum.Red);
            Assert.Contains(spawns, s => Color(s.unit) == ColorEnum.Blue);
            foreach ((float time, DestroyableUnit unit, Vector3 at) in spawns)
            {
                Assert.Equal(Color(unit) == ColorEnum.Red ? 1f : 2.5f, time - start, 1);
                Assert.InRange(at.x, -20f, 20f);
                Assert.InRange(at.z, 80f - 14 - 4, 80f - 14 + 4);
                start = time;
            }
        }

        /// <summary>
        /// Past stage 46 the stages loop one level up: stage 48 plays stage 7 with its generator
        /// building, 49 stage 8 with its pattern generator, and both spawn at that level. Made
        /// again, a generator starts over with one spawn loop, not a second beside the first.
        /// </summary>
        [Theory]
        [InlineData(48, "Generator", 1)]
        [InlineData(49, "PatternGenerator", 2)]
        public void GeneratorsSpawnAtTheLevelTheGameManagerGives(int stage, string generator, int spawned)
        {
            Game.Boot();
            Game.PlayStage(stage);
            Assert.Equal(1, GameManager.GetInstance.PlusLevelValue);
            DestroyableUnit building = Field.Enemies.DestroyableUnitList.Single(u => u.name == generator);
            Vector3 at = building.transform.position;
            building.myAiUnit.DoGen(false);

            List<DestroyableUnit> made = Field.Spawns(7.5f).Where(s => Vector3.Distance(s.at, at) <= 10).Select(s => s.unit).ToList();
            Assert.Equal(spawned, made.Count);
            foreach (DestroyableUnit unit in made)
            {
                AiUnitStatus status = GameControllUIPanel.GetInstance.GetUnitStatus(Color(unit));
                Assert.Equal(status.Level1Hp * (1 + status.HpGrowthRate), unit.FullHP, 3);
                Assert.Equal(status.Level1Power * (1 + status.PowerGrowthRate), unit.GetComponent<Attacker>().Power, 3);
            }
        }
    }
}
