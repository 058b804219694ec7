/*
 * Drives the title screen through the test host. Each test boots or starts the game, writes saved
 * progress into the ValueManager singleton, reloads the title, and then reads back what the
 * screen, the stage buttons and the panels show. ReloadTitle is the shared step: it sends
 * GameManager back to the main scene and waits 3 s so the title has rebuilt from the saved values
 * before any assertion reads them. Values written before a reload are still in force after it,
 * which the once-only gem check and the bonus-stage rolls rely on.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        static void ReloadTitle()
        {
            GameManager.GetInstance.GoMainScene();
            Player.Wait(3);
        }

        [Fact]
        public void IntroLoadsTheTitleAndTheManagersStayOneOfEachAcrossScenes()
        {
            Player.Start();
            Image bar = Game.Find<Intro>().progressBar;
            // Six seconds is long enough for the intro's progress bar to reach 1 and hand over to
            // MainTitle.
            Player.Wait(6);
            Assert.Equal(1f, bar.fillAmount);
            Assert.Equal("MainTitle", Game.Screen("scene"));

            Game.PlayStage(2);
            Assert.Equal("stage002", Game.Screen("scene"));
            ReloadTitle();
            Assert.Equal("MainTitle", Game.Screen("scene"));
            // After playing a stage and returning to the title, each of these types must be found
            // on exactly one object.
            System.Type[] managers =
            {
                typeof(GameManager), typeof(ValueManager), typeof(SoundManager), typeof(GameControllUIPanel),
                typeof(FiledObjectManager), typeof(CommonParticleManager), typeof(IapManager), typeof(StageEndPanel)
            };
            foreach (System.Type manager in managers)
            {
                Assert.Single(EngineHost.AllObjects(), o => o.GetComponent(manager) != null);
            }
        }

        [Fact]
        public void TitleShowsClearedStagesWithStarsSelectsTheNextAndGivesTheTutorialGemOnce()
        {
            Game.Boot();
            Assert.Equal("T1", Game.Screen("selected"));
            Assert.True(Game.Find<TitleUIPannel>().RedIcon.activeSelf);
            ValueManager values = ValueManager.GetInstance;
            // With stage 2 as the last cleared stage, the title selects stage 3 and unlocks
            // everything up to it, so Stage3 can be tapped and Stage4 cannot.
            values.lastClearStageNumberSaver.SetValue(2);
            values.RateStarSave(1, 3);
            values.RateStarSave(2, 1);
            for (int tutorial = 1; tutorial <= 3; tutorial++)
            {
                values.TutorialRateStarSave(tutorial, 2);
            }
            ReloadTitle();

            Assert.Equal("3", Game.Screen("selected"));
            StageSelectButton[] stages = Game.Find<StageSelectPanel>().myStageSelectButtons;
            Assert.Equal(3, stages[0].RateStarObject.Count(s => s.activeSelf));
            Assert.Equal(1, stages[1].RateStarObject.Count(s => s.activeSelf));
            Assert.Equal(2, Game.Find<StageSelectPanel>().myTutorialStageSelectButtons[0].RateStarObject.Count(s => s.activeSelf));
            Assert.True(Game.CanTap("Stage3"));
            Assert.False(Game.CanTap("Stage4"));
            // Rating the tutorials pays one gem in total, and the second reload checks that it is
            // not paid again.
            Assert.Equal(1, values.GemValues.Sum());

            ReloadTitle();
            Assert.Equal(1, values.GemValues.Sum());
        }

        [Fact]
        public void TabsSlideBetweenStageSelectAndUpgradeAndEscapeTogglesTheClosePanel()
        {
            Game.Boot();
            Game.Run("tap UpgradeTab", "wait 1");
            Assert.Contains("UpgradePanel", Game.Screen("panels"));
            Assert.DoesNotContain("StageSelectPanel", Game.Screen("panels"));
            Game.Run("tap StageTab", "wait 1");
            Assert.Contains("StageSelectPanel", Game.Screen("panels"));
            Assert.DoesNotContain("UpgradePanel", Game.Screen("panels"));

            // The first escape opens ClosePanel, which stops stage buttons from being tapped, and
            // the second escape closes it.
            Game.Run("key escape");
            Assert.Contains("ClosePanel", Game.Screen("panels"));
            Assert.False(Game.CanTap("Stage1"));
            Game.Run("key escape");
            Assert.DoesNotContain("ClosePanel", Game.Screen("panels"));
            Assert.Equal("no button Nowhere", Game.Run("tap Nowhere").Trim());
        }

        [Fact]
        public void ABonusStageIsRolledOnlyAmongClearedStagesFromTheFifth()
        {
            Game.Boot();
            // With only 3 stages cleared, five reloads must never roll a bonus; with 10 cleared,
            // one of up to 20 reloads must roll a bonus numbered 5 to 10.
            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(3);
            for (int i = 0; i < 5; i++)
            {
                ReloadTitle();
                Assert.DoesNotContain(Game.Find<StageSelectPanel>().myStageSelectButtons, b => b.isBonusStage);
            }

            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(10);
            StageSelectButton bonus = null;
            for (int i = 0; i < 20 && bonus == null; i++)
            {
                ReloadTitle();
                bonus = Game.Find<StageSelectPanel>().myStageSelectButtons.SingleOrDefault(b => b.isBonusStage);
            }
            Assert.NotNull(bonus);
            Assert.InRange(bonus.myStageValue, 5, 10);
            // The bonus label reads X2, and its panel is moved under the chosen stage's button.
            Assert.Equal("X2", Game.Find<StageSelectPanel>().BounsPanelText.text);
            Assert.Equal(bonus.transform, Game.Find<StageSelectPanel>().BounsPanel.parent);
        }

        [Fact]
        public void TheStageListScrollsByRowsToBringTheNextStageIntoReach()
        {
            Game.Boot();
            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(9);
            ReloadTitle();
            // Nine cleared stages leave the list unscrolled; with 30 cleared it moves up 4 rows of
            // 246 units, 984 in all, so Stage31 can be tapped.
            Assert.Equal(0f, Game.Find<StageSelectPanel>().myViewPortTrf.anchoredPosition.y);

            ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(30);
            ReloadTitle();
            Assert.Equal(4 * 246f, Game.Find<StageSelectPanel>().myViewPortTrf.anchoredPosition.y);
            Assert.True(Game.CanTap("Stage31"));
        }
    }
}
