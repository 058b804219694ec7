using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays each tutorial from the title with the drags its pointer shows, to its end and its win.
    /// </summary>
    public class TutorialTests
    {
        static TutorialPanel Pointer
        {
            get { return GameControllUIPanel.GetInstance.tutorialPanel; }
        }

        static bool HasCard(int slot)
        {
            return GameControllUIPanel.GetInstance.unitCardSlots[slot].haveCardStack.Count > 0;
        }

        static void Drag(int slot, int index, Vector3 target)
        {
            Game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", slot, index, target.x, target.z));
        }

        /// <summary>
        /// Waits for the pointer, and the player's pace after it, drops the card where the script
        /// aims it, and waits until the script takes the pointer away.
        /// </summary>
        static void Pointed(int slot, int index, System.Func<Vector3> target, float pace = 0)
        {
            Assert.True(Game.Until(() => Pointer.DragIconImg.gameObject.activeSelf));
            Player.Wait(pace);
            Drag(slot, index, target());
            Assert.True(Game.Until(() => !Pointer.DragIconImg.gameObject.activeSelf));
        }

        /// <summary>
        /// Waits for a card in the slot, and the player's pace after it, and drops it at the point.
        /// </summary>
        static void Unpointed(int slot, float x, float z, float pace = 0)
        {
            Assert.True(Game.Until(() => HasCard(slot)));
            Player.Wait(pace);
            Drag(slot, 0, new Vector3(x, 0, z));
        }

        static void Start(int tutorial)
        {
            Game.Boot();
            Game.Run("tap Tutorial" + tutorial, "tap Tutorial" + tutorial);
            Assert.True(Game.Until(() => Game.Screen("scene") == "tutorial00" + tutorial));
            Assert.True(GameManager.GetInstance.isTutorialScene);
        }

        /// <summary>
        /// The script has handed play back: the cards roll again; then the stage is won and pays
        /// the tutorial's coins and its gem.
        /// </summary>
        static void HandedBackAndWon(ColorEnum gem)
        {
            Assert.True(Game.Until(() => !GameManager.GetInstance.isTutorialScene));
            Assert.Equal("Gaming", Game.Screen("state"));
            FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.Nexus.HP = 100000;
            GameControllUIPanel.GetInstance.ClearAllCard();
            Player.Wait(9);
            Assert.All(GameControllUIPanel.GetInstance.unitCardSlots, slot => Assert.NotEmpty(slot.haveCardStack));
            Assert.True(GameManager.GetInstance.inGameInfos.nowTimeValue < 300);

            End.Win(200);
            Assert.Contains("WinPanel", Game.Screen("panels"));
            Assert.Equal(300, End.Money);
            Assert.Equal(1, ValueManager.GetInstance.GetGemValue(gem));
            Assert.Equal(1, End.Gems);
            Assert.Equal("0", Game.Screen("cleared"));
        }

        [Fact]
        public void TheFirstTutorialTeachesUnitsMergingBuildingsAndSkills()
        {
            Start(1);
            Vector3 besideNexus = Field.Players.Nexus.myTrf.position + Vector3.left * 8;
            Pointed(0, 0, () => besideNexus);
            Assert.True(Game.Until(() => Pointer.isExplainPanelOn));
            Assert.Equal("no card 0 1" + System.Environment.NewLine, Game.Run("drag 0 1 -8 -80"));
            Game.Run("tap ExplainClose");
            // A locked card spawns nothing, though its pooled card was dropped on the field before.
            Drag(0, 0, besideNexus);
            Assert.Empty(Field.Players.DestroyableUnitList);
            Pointed(0, 1, () => besideNexus);
            // The two reds merged at the drop; the merged card may go before its pointer shows.
            Assert.Equal("1 Red-middle", Game.Screen("cards 0"));
            Assert.False(Pointer.DragIconImg.gameObject.activeSelf);
            Drag(0, 0, besideNexus);
            Pointed(1, 0, () => besideNexus);
            Assert.NotNull(Field.Players.DestroyableUnitList[0].GetComponent<AICannon>());
            Pointed(2, 0, () => Field.Enemies.DestroyableUnitList[0].myTrf.position);
            Assert.True(Game.Until(() =>
            {
                if (HasCard(2) && Field.Enemies.DestroyableUnitList.Count > 0)
                {
                    Drag(2, 0, Field.Enemies.DestroyableUnitList[0].myTrf.position);
                }
                return !GameManager.GetInstance.isTutorialScene;
            }));
            HandedBackAndWon(ColorEnum.Red);

            Game.Run("tap NextStage", "wait 3");
            Assert.Equal("tutorial002", Game.Screen("scene"));
            Assert.True(GameManager.GetInstance.isTutorialScene);
        }

        [Fact]
        public void TheSecondTutorialTeachesYellowBoxesThatWidenTheSpawnArea()
        {
            // Played at a player's pace: a first look of 3 s, then a second before each drag.
            Start(2);
            Unpointed(0, 0, -60, 3);
            Unpointed(0, 0, -60, 1);
            Assert.True(Game.Until(() => HasCard(1)));
            Player.Wait(2);
            Assert.Equal("2 Yellow-big Yellow-big", Game.Screen("cards 1"));
            Drag(1, 0, new Vector3(-10, 0, -45));
            Player.Wait(1);
            Drag(1, 0, new Vector3(10, 0, -20));
            Pointed(1, 0, () => new Vector3(8, 0, 0), 1);
            Unpointed(0, 0, -30, 1);
            Pointed(2, 0, () => Field.Players.DestroyableUnitList[3].myTrf.position, 1);
            HandedBackAndWon(ColorEnum.Yellow);
        }

        [Fact]
        public void TheThirdTutorialTeachesStunsBombsAndMeteorsOnAGenerator()
        {
            Start(3);
            Pointed(0, 0, () => Vector3.back * 40);
            Pointed(2, 0, () => Field.Enemies.DestroyableUnitList[2].myTrf.position);
            Pointed(1, 0, () => Field.Enemies.DestroyableUnitList[2].myTrf.position);
            Pointed(2, 0, () => Game.Find<Tutorial03>().enemyGenerRight.transform.position);
            HandedBackAndWon(ColorEnum.Blue);

            Game.Run("tap RateUsClose", "wait 1", "tap NextStage", "wait 3");
            Assert.Equal("stage001", Game.Screen("scene"));
            Assert.False(GameManager.GetInstance.isTutorialScene);
            Assert.False(GameManager.GetInstance.stageEndPanel.isTutorialStage);
        }
    }
}
