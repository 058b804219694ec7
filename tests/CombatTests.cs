using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J6: units, buildings and magic circles fighting in a stage.
    /// </summary>
    public class CombatTests
    {
        [Fact]
        public void DraggedUnitsFightTheWavesAndTheDeadGoBackToTheirPools()
        {
            Game.Boot();
            Game.Run("tap Stage1", "tap Stage1", "wait 4");
            HashSet<DestroyableUnit> seen = new HashSet<DestroyableUnit>();
            List<(DestroyableUnit unit, bool player)> dead = new List<(DestroyableUnit, bool)>();
            for (int i = 0; i < 11; i++)
            {
                Game.Run("drag 0 0 0 -60", "wait 4");
                foreach (DestroyableUnit unit in Living().Where(seen.Add))
                {
                    unit.DeathAnimation.AddListener(() => dead.Add((unit, unit.myAiUnit.GetIsPalyerUnit())));
                }
            }
            int settled = dead.Count;
            Host.Player.Wait(3);

            // A pool hands out only what came back to it, so a fallen unit in play again was pooled.
            Assert.Contains(dead, d => d.player);
            Assert.All(dead.Take(settled).Where(d => d.player), d => Assert.True(Pooled(d.unit) || Living().Contains(d.unit)));
            Assert.Contains(dead, d => !d.player && Pooled(d.unit));
            Assert.Contains("text=\"", Host.Player.Show("DamageFonts"));
            Assert.True(Field.Enemies.Nexus.HP < Field.Enemies.Nexus.FullHP);
        }

        static bool Pooled(DestroyableUnit unit)
        {
            return !unit.gameObject.activeSelf && unit.myUnitInfo.myPoolManager.poolList.Contains(unit.myUnitInfo);
        }

        static IEnumerable<DestroyableUnit> Living()
        {
            return Field.Players.DestroyableUnitList.Concat(Field.Enemies.DestroyableUnitList);
        }

        /// <summary>
        /// Red hits an area, Blue one foe, Yellow shoots a head missile (a straight one when big)
        /// and Green blows itself up with poison: each kills an 80 HP foe through its clip events.
        /// The foe is frozen so it cannot fight back, and thawed to play its death.
        /// </summary>
        [Theory]
        [InlineData(ColorEnum.Red, SizeEnum.small, 3)]
        [InlineData(ColorEnum.Blue, SizeEnum.small, 4)]
        [InlineData(ColorEnum.Yellow, SizeEnum.small, 4)]
        [InlineData(ColorEnum.Yellow, SizeEnum.big, 1)]
        [InlineData(ColorEnum.Green, SizeEnum.small, 1)]
        public void APlacedUnitKillsTheFoeBeforeItThroughItsAttackEventsAndTheFoeGoesBackToItsPool(ColorEnum color, SizeEnum size, int hits)
        {
            Field.QuietStage();
            DestroyableUnit foe = Field.Enemy(ColorEnum.Yellow, SizeEnum.small, 0, -36);
            Field.Drop(CardCategory.Unit, color, size, 0, -50);
            int attacks = 0;
            Field.Players.DestroyableUnitList.Single().GetComponentInChildren<AnimationFunctions>().attackTargetEvent.AddListener(() => attacks++);

            Assert.True(Game.Until(() => !Field.Enemies.DestroyableUnitList.Contains(foe), 20));
            Assert.Equal(hits, attacks);
            foe.SetStopOff();
            Host.Player.Wait(3);
            Assert.True(Pooled(foe));
        }

        /// <summary>
        /// The blue box's blast, the green tree's swing and the red meteors hit foes within their
        /// area of the drop point and no farther.
        /// </summary>
        [Theory]
        [InlineData(CardCategory.Build, ColorEnum.Blue, 8)]
        [InlineData(CardCategory.Build, ColorEnum.Green, 8)]
        [InlineData(CardCategory.Skill, ColorEnum.Red, 10)]
        public void SplashHitsFoesWithinItsAreaOnly(CardCategory category, ColorEnum color, int area)
        {
            Field.QuietStage();
            DestroyableUnit inside = Field.Enemy(ColorEnum.Blue, SizeEnum.small, area - 1, -50);
            DestroyableUnit outside = Field.Enemy(ColorEnum.Blue, SizeEnum.small, -area - 1, -50);
            Field.Drop(category, color, SizeEnum.small, 0, -50);
            Host.Player.Wait(3);
            Assert.True(inside.HP < inside.FullHP);
            Assert.Equal(outside.FullHP, outside.HP);
        }

        /// <summary>
        /// After its 3 s warm-up a cannon turns to the foe and fires a volley: one missile a
        /// launcher, each carrying an equal share of its power.
        /// </summary>
        [Theory]
        [InlineData(SizeEnum.small, 1)]
        [InlineData(SizeEnum.big, 3)]
        public void ACannonTurnsToTheFoeAndSplitsItsPowerAmongItsLaunchers(SizeEnum size, int launchers)
        {
            Field.QuietStage();
            DestroyableUnit foe = Field.Enemy(ColorEnum.Blue, SizeEnum.big, 10, -40);
            Field.Drop(CardCategory.Build, ColorEnum.Red, size, 0, -50);
            AICannon cannon = Field.Players.DestroyableUnitList.Single().GetComponent<AICannon>();
            List<float> hits = new List<float>();
            float hp = foe.HP;
            Game.Until(() =>
            {
                if (foe.HP < hp)
                {
                    hits.Add(hp - foe.HP);
                    hp = foe.HP;
                }
                return false;
            }, 4.5f);

            Assert.Equal(launchers, hits.Count);
            Assert.All(hits, hit => Assert.Equal(cannon.Power / launchers, hit, 3));
            Vector3 toFoe = foe.transform.position - cannon.transform.position;
            Assert.True(Vector3.Dot(cannon.rotateTrf.forward, new Vector3(toFoe.x, 0, toFoe.z).normalized) > 0.999f);
        }

        /// <summary>
        /// A blue circle stuns for its power in seconds (2 at level 0); a second stun restarts the
        /// time rather than adding to it.
        /// </summary>
        [Fact]
        public void AStunHoldsAFoeForItsPowerInSecondsAndANewStunRestartsIt()
        {
            Field.QuietStage();
            AIUnit foe = (AIUnit)Field.Enemy(ColorEnum.Blue, SizeEnum.small, 0, -20, false).myAiUnit;
            Host.Player.Wait(1.2f);
            int z = Mathf.RoundToInt(foe.transform.position.z) - 3;
            Field.Drop(CardCategory.Skill, ColorEnum.Blue, SizeEnum.small, 0, z);
            Assert.True(Game.Until(() => foe.myAnimator.speed == 0, 1.1f));
            float stunned = Time.time;
            Host.Player.Wait(0.5f);
            Field.Drop(CardCategory.Skill, ColorEnum.Blue, SizeEnum.small, 0, z);

            Assert.True(Game.Until(() => foe.myAnimator.speed != 0, 4));
            Assert.Equal(0.5f + 1f + 2f, Time.time - stunned, 1);
        }

        /// <summary>
        /// Yellow circles multiply the power of the player's units they cover, and each buff is
        /// divided out again when its BuffTime (5 s) ends, the first cast first.
        /// </summary>
        [Fact]
        public void BuffsMultiplyPowerAndLeaveInTheOrderTheyCame()
        {
            Field.QuietStage();
            Field.Drop(CardCategory.Unit, ColorEnum.Red, SizeEnum.small, 0, -60);
            DestroyableUnit unit = Field.Players.DestroyableUnitList.Single();
            unit.SetStopOn();
            Attacker attacker = unit.GetComponent<Attacker>();
            Field.Drop(CardCategory.Skill, ColorEnum.Yellow, SizeEnum.small, 0, -60);
            Assert.Equal(30f * 1.5f, attacker.Power, 3);
            Host.Player.Wait(1);
            Field.Drop(CardCategory.Skill, ColorEnum.Yellow, SizeEnum.middle, 0, -60);
            Assert.Equal(30f * 1.5f * 3.3f, attacker.Power, 3);

            Host.Player.Wait(4.5f);
            Assert.Equal(30f * 3.3f, attacker.Power, 3);
            Host.Player.Wait(1);
            Assert.Equal(30f, attacker.Power, 3);
        }

        /// <summary>
        /// A green circle hits for half its power at once and poisons for an eighth four times,
        /// half a second apart: its whole power in all.
        /// </summary>
        [Fact]
        public void PoisonDealsTheCirclesWholePowerInAll()
        {
            Field.QuietStage();
            DestroyableUnit foe = Field.Enemy(ColorEnum.Blue, SizeEnum.small, 0, -30);
            Field.Drop(CardCategory.Skill, ColorEnum.Green, SizeEnum.small, 0, -30);
            Host.Player.Wait(1.1f);
            Assert.Equal(40f, foe.FullHP - foe.HP, 3);
            Host.Player.Wait(1.5f);
            Assert.Equal(70f, foe.FullHP - foe.HP, 3);
            Host.Player.Wait(2);
            Assert.Equal(80f, foe.FullHP - foe.HP, 3);
        }
    }
}
