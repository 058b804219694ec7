/*
 * Checks stage play: loading a stage past the loop, card merging in the slots, where dropped cards
 * may spawn and how a yellow build moves that limit, and the star rating from time left. Slot
 * picks a card slot by category index, and OwnCards stops the card rolls and empties the slots so
 * a test hands out its own cards; the tests call it after the stage loads. ObscuredTypesPrefs
 * writes a saved int before the title reloads it.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StageTests
    {
        static UnitCardSlot Slot(CardCategory category)
        {
            return GameControllUIPanel.GetInstance.unitCardSlots[(int)category];
        }

        /// <summary>
        /// Stops the rolls and empties the slots, so a test hands out its own cards.
        /// </summary>
        static void OwnCards()
        {
            GameControllUIPanel.GetInstance.GenCardLock();
            GameControllUIPanel.GetInstance.ClearAllCard();
        }

        [Fact]
        public void TappingTheSelectedStagePastTheLoopLoadsItsLoopedSceneAtAHigherLevel()
        {
            Game.Boot();
            // Saving 46 as the last clear and reloading the title selects stage 47.
            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(46);
            GameManager.GetInstance.GoMainScene();
            Player.Wait(3);
            Assert.Equal("47", Game.Screen("selected"));

            string printed = Game.Run("tap Stage47", "wait 3");
            // Stage 47 is the first past the loop, so it loads the stage 6 scene with one extra
            // level on the game and the enemy nexus, while analytics still log 47.
            Assert.Equal("stage006", Game.Screen("scene"));
            Assert.Equal("Gaming", Game.Screen("state"));
            Assert.Contains("log: analytics STGAE_TRACKING STAGE_TRY_COUNT Stage Name: 47 1", printed);
            Assert.Equal(1, GameManager.GetInstance.PlusLevelValue);
            Assert.Equal(1, Game.Find<StageManager>().EnemyNexus.myLevel);
            Assert.Equal("6320/6320", Game.Screen("nexus").Split(' ')[1]);
            // The countdown has started, so less than 210 seconds remain, and every slot holds
            // rolled cards because OwnCards was not called.
            Assert.True(float.Parse(Game.Screen("time"), System.Globalization.CultureInfo.InvariantCulture) < 210f);
            Assert.All(GameControllUIPanel.GetInstance.unitCardSlots, slot => Assert.NotEmpty(slot.haveCardStack));
        }

        [Fact]
        public void EqualNeighboursMergeIntoTheNextSizeAndCardsPastFourShowACount()
        {
            Game.Boot();
            Game.PlayStage(1);
            OwnCards();
            UnitCardSlot slot = Slot(CardCategory.Build);
            // Two equal small red cards side by side merge into one red middle card.
            slot.AddUnitCard(ColorEnum.Red, SizeEnum.small, true);
            slot.AddUnitCard(ColorEnum.Red, SizeEnum.small, true);
            Player.Wait(1);
            Assert.Equal("1 Red-middle", Game.Screen("cards 1"));

            slot.CardClear();
            // Alternating red and blue keeps neighbours unequal, so all six stay and the slot
            // shows four cards plus a count of 2.
            for (int i = 0; i < 6; i++)
            {
                slot.AddUnitCard(i % 2 == 0 ? ColorEnum.Red : ColorEnum.Blue, SizeEnum.small, true);
            }
            Player.Wait(1);
            Assert.EndsWith("+2", Game.Screen("cards 1"));
        }

        [Fact]
        public void ADroppedCardSpawnsOnlyOnTheSpawnAreaAndAYellowBoxWidensItWhileItStands()
        {
            Game.Boot();
            // The red unit level is written before the title reloads, so the stage reads level 3.
            ObscuredTypesPrefs("UnitLevelRed", 3);
            GameManager.GetInstance.GoMainScene();
            Player.Wait(3);
            Game.PlayStage(1);
            OwnCards();
            DestroyableUnitsInfo players = FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo;
            Slot(CardCategory.Unit).AddUnitCard(ColorEnum.Red, SizeEnum.small);

            // x = 50 is outside the spawn area, so nothing spawns and the card stays in its slot.
            Game.Run("drag 0 0 50 -60", "wait 1");
            Assert.Empty(players.DestroyableUnitList);
            Assert.Equal("1 Red-small", Game.Screen("cards 0"));

            Game.Run("drag 0 0 0 -60");
            Assert.Equal("0", Game.Screen("cards 0"));
            AIUnit unit = players.DestroyableUnitList.Single().GetComponent<AIUnit>();
            // The unit spawns where the card was dropped, with power 30 × 1.3 = 39 at red level 3.
            Assert.Equal(30f * 1.3f, unit.myAttacker.Power, 3);
            Assert.Equal(-60f, unit.transform.position.z, 3);

            Slot(CardCategory.Build).AddUnitCard(ColorEnum.Yellow, SizeEnum.small);
            Game.Run("drag 1 0 10 -70", "wait 1");
            GenArea area = FiledObjectManager.GetInstance.myGenArea;
            // While the yellow build stands, the area reaches z = -34.
            Assert.Equal(-34f, area.GenAreaLastZposi());
            Slot(CardCategory.Unit).AddUnitCard(ColorEnum.Blue, SizeEnum.small);
            Slot(CardCategory.Unit).AddUnitCard(ColorEnum.Red, SizeEnum.small);
            // A blue unit dropped at -38 spawns there, and a red one dropped at z = 20, past the
            // edge, spawns at the edge, -34; Skip(2) passes over the first red unit and the yellow
            // build.
            Game.Run("wait 1", "drag 0 0 0 -38", "drag 0 0 0 20");
            Assert.Equal(new[] { -38f, -34f }, players.DestroyableUnitList.Skip(2).Select(u => (float)System.Math.Round(u.transform.position.z)));

            Slot(CardCategory.Skill).AddUnitCard(ColorEnum.Blue, SizeEnum.small);
            // A skill card is used up at z = 40, beyond the spawn area.
            Game.Run("drag 2 0 0 40");
            Assert.Equal("0", Game.Screen("cards 2"));

            // Destroying the yellow build at index 1 pulls the area back to -42 and leaves no icon
            // child on the canvas.
            players.DestroyableUnitList[1].BeAttacked(100000);
            Player.Wait(1);
            Assert.Equal(-42f, area.GenAreaLastZposi());
            Transform canvas = Slot(CardCategory.Unit).GetComponentInParent<Canvas>().transform;
            Assert.DoesNotContain(Enumerable.Range(0, canvas.childCount), i => canvas.GetChild(i).name == "icon");
        }

        static void ObscuredTypesPrefs(string key, int value)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(key, value);
        }

        [Fact]
        public void StarsCountTheTimeLeftAndNeverDropBelowOne()
        {
            EngineHost.Reset();
            GameManager game = new GameObject().AddComponent<GameManager>();
            // Against 210 seconds in total, 141 left gives 3 and 139 gives 2, so the step sits at
            // 140; 70 still gives 2, and 1 and 0 give 1, the floor.
            game.inGameInfos.TotalTimeValue = 210;
            float[] left = { 210, 141, 139, 70, 1, 0 };
            int[] stars = { 3, 3, 2, 2, 1, 1 };
            for (int i = 0; i < left.Length; i++)
            {
                game.inGameInfos.nowTimeValue = left[i];
                Assert.Equal(stars[i], game.IntRateStarCount(3));
            }
        }
    }
}
