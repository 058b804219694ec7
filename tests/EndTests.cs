/*
 * Drives stage endings through the host and checks what follows them: the nexus shake and
 * explosion, the win or lose panel, gold and gem pay, saved stars, leaderboard logs, ads and the
 * buttons that lead on. The End helper sets the seconds left, fells the enemy nexus with one blow
 * and plays seven seconds, so a test can then read money, gems and the win box. Tests that win
 * again tap Replay and wait first, so each later Win starts from a loaded stage, and saved stars
 * and gems carry over between those wins.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Ends stages the way their last blow or the countdown does, and plays on.
    /// </summary>
    static class End
    {
        /// <summary>
        /// Brings the enemy nexus down with the given seconds left and plays until the win panel
        /// and its stars are up; returns what was printed meanwhile.
        /// </summary>
        public static string Win(float timeLeft)
        {
            // The seconds left are set before the blow because the pay and stars of the win are
            // taken from them, as the different results of Win(100), Win(200) and Win(10) show.
            GameManager.GetInstance.inGameInfos.nowTimeValue = timeLeft;
            FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.Nexus.BeAttacked(1000000);
            // Seven seconds covers the fall, shake and explosion and lets the win panel and its
            // stars appear; the returned text carries the leaderboard and ad lines the tests look
            // for.
            return Game.Run("wait 7");
        }

        public static int Money
        {
            get { return ValueManager.GetInstance.GetMoneyValue(); }
        }

        public static int Gems
        {
            // Sums the counts of every gem color, so a test sees a granted gem whatever its color.
            get { return ValueManager.GetInstance.GemValues.Sum(); }
        }

        public static EndBoxPanelInfos WinBox
        {
            get { return GameManager.GetInstance.stageEndPanel.winPanelBoxInfos; }
        }
    }

    public class EndTests
    {
        [Fact]
        public void TheFallenEnemyNexusShakesExplodesAndTheWinPanelPaysAndReports()
        {
            Game.Boot();
            Game.Run("tap Stage1", "tap Stage1", "wait 4");
            DestroyableUnit nexus = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.Nexus;
            // With one HP left, the first hit from a dropped unit fells the nexus, so the loop
            // below only has to keep dropping cards.
            nexus.HP = 1;
            Vector3 camera = Camera.main.transform.position;
            string printed = "";
            Assert.True(Game.Until(() =>
            {
                // Drags the first slot's card to (0, -60) each frame and keeps everything printed,
                // since the leaderboard line can appear during these frames.
                printed += Game.Run("drag 0 0 0 -60");
                return nexus.HP <= 0;
            }));
            Player.Wait(0.5f);
            // Half a second after the fall the nexus is expected off its rest point (0, 0, 80) and
            // the camera off where it stood; that is how the shake is seen.
            Assert.NotEqual(new Vector3(0, 0, 80), nexus.transform.position);
            Assert.NotEqual(camera, Camera.main.transform.position);
            Player.Wait(2);
            // Two seconds on, a particle from the nexus explosion pool must be alive;
            // FindObjectsOfType only returns active objects.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleObject>(), p => p.myPoolManager == CommonParticleManager.GetInstance.NexusBoomEffect);
            Assert.Equal("1", Game.Screen("cleared"));

            printed += Game.Run("wait 5");
            Assert.Contains("WinPanel", Game.Screen("panels"));
            // The pay comes from the live Percentage rather than a fixed number, so the check
            // holds whatever seconds were left when the nexus fell; a share of 0.5 gives 100 + 50
            // = 150.
            int paid = 100 + (int)(100 * GameManager.GetInstance.inGameInfos.Percentage());
            Assert.Equal(paid, End.Money);
            // Gold texts carry a leading space, and the bonus box offers twice the pay.
            Assert.Equal(" " + paid, End.WinBox.GoldText.text);
            Assert.Equal(" " + paid * 2, End.WinBox.BonusGoldText.text);
            Assert.Equal(3, GameManager.GetInstance.stageEndPanel.RateStars.Count(s => s.gameObject.activeSelf));
            // Three stars is a new full-star best for stage 1, which is why the leaderboard
            // reports a total of 3 and one gem is granted.
            Assert.Equal(3, ValueManager.GetInstance.RateStarLoad(1));
            Assert.Contains("log: leaderboard TotalStar 3", printed);
            Assert.Equal(1, End.Gems);
        }

        [Fact]
        public void ABonusStagePaysItsMultipleOfHalfTheRewardPlusItsTimeShare()
        {
            Game.Boot();
            Game.PlayStage(1);
            // With the reward set to 200 and 105 seconds left, a plain win pays 150, half of 200
            // plus a 50 time share, and offers twice that, 300, as the bonus.
            GameManager.GetInstance.inGameInfos.RewardMoney = 200;
            End.Win(105);
            Assert.Equal(150, End.Money);
            Assert.Equal(" 300", End.WinBox.BonusGoldText.text);

            Game.Run("tap Replay", "wait 3");
            // Bonus mode is switched on after the replay has loaded, so only this second win pays
            // as a bonus stage; its 750 is five times the plain 150, and its bonus text doubles
            // that with a thousands separator.
            GameManager.GetInstance.BonusModeOn();
            End.Win(105);
            Assert.Equal(150 + 750, End.Money);
            Assert.Equal(" 1,500", End.WinBox.BonusGoldText.text);
        }

        [Fact]
        public void OnlyABetterResultIsSavedAndOnlyANewFullStarBestGivesAGem()
        {
            Game.Boot();
            Game.PlayStage(1);
            // 100 seconds left earns two stars, which are saved, but no gem, while the gem star
            // icon is still shown.
            End.Win(100);
            Assert.Equal(2, ValueManager.GetInstance.RateStarLoad(1));
            Assert.Equal(0, End.Gems);
            Assert.True(GameManager.GetInstance.stageEndPanel.JamStarIcon.activeSelf);

            Game.Run("tap Replay", "wait 3");
            // 200 seconds left earns three stars, raising the saved best from 2 to 3 and granting
            // the single gem with its panel.
            End.Win(200);
            Assert.Equal(3, ValueManager.GetInstance.RateStarLoad(1));
            Assert.Equal(1, End.Gems);
            Assert.True(GameManager.GetInstance.stageEndPanel.JamPanel.activeSelf);

            Game.Run("tap Replay", "wait 3");
            // A second three-star win only equals the saved best, so the gem count stays 1 and the
            // gem panel stays hidden.
            End.Win(200);
            Assert.Equal(1, End.Gems);
            Assert.False(GameManager.GetInstance.stageEndPanel.JamPanel.activeSelf);

            Game.Run("tap Replay", "wait 3");
            // A ten-second win does not lower the saved three stars, and the stage still counts as
            // cleared.
            End.Win(10);
            Assert.Equal(3, ValueManager.GetInstance.RateStarLoad(1));
            Assert.Equal("1", Game.Screen("cleared"));
        }

        [Fact]
        public void ClearingStageThreeReportsTheStarsOfStagesOneToThreeAndAsksForARatingOnce()
        {
            Game.Boot();
            ValueManager values = ValueManager.GetInstance;
            // Stages 1 and 2 are saved with 1 and 2 stars and stage 4 with 3; the reported 6 after
            // a three-star stage 3 is 1 + 2 + 3, so stage 4's stars are left out.
            values.lastClearStageNumberSaver.SetValue(2);
            values.RateStarSave(1, 1);
            values.RateStarSave(2, 2);
            values.RateStarSave(4, 3);
            Game.PlayStage(3);
            string printed = End.Win(200);
            Assert.Contains("log: leaderboard TotalStar 6", printed);
            Assert.Contains("RateUsPanel", Game.Screen("panels"));

            // The rating panel is closed before Replay is tapped; the second clear must not open
            // it again.
            Game.Run("tap RateUsClose", "wait 1", "tap Replay", "wait 3");
            End.Win(200);
            Assert.DoesNotContain("RateUsPanel", Game.Screen("panels"));
        }

        [Fact]
        public void WhenTheCountdownRunsOutTheStageIsLostAndOnlyTheBonusIsOffered()
        {
            Game.Boot();
            Game.Run("tap Stage1", "tap Stage1", "wait 3");
            // Two seconds on the countdown; ten seconds of play lets it run out and the player's
            // nexus fall.
            GameManager.GetInstance.inGameInfos.nowTimeValue = 2;
            string printed = Game.Run("wait 10");
            Assert.True(FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.Nexus.HP <= 0);
            Assert.Contains("LosePanel", Game.Screen("panels"));
            Assert.DoesNotContain("WinPanel", Game.Screen("panels"));
            EndBoxPanelInfos box = GameManager.GetInstance.stageEndPanel.losePanelBoxInfos;
            Assert.Equal(" 0", box.GoldText.text);
            // A lost stage pays nothing but offers a bonus of 100, paid only once the ad button is
            // tapped.
            Assert.Equal(" 100", box.BonusGoldText.text);
            Assert.Equal(0, End.Money);
            Assert.Equal("0", Game.Screen("cleared"));
            Assert.DoesNotContain("leaderboard", printed);

            Game.Run("tap ADBonus", "wait 2");
            Assert.Equal(100, End.Money);
        }

        [Fact]
        public void TheBonusAdPaysOnceAndNextLoadsTheFollowingStage()
        {
            Game.Boot();
            Game.Run("tap Stage1", "tap Stage1", "wait 3");
            End.Win(200);
            int paid = End.Money;
            // The second tap finds no button, so the bonus is paid once and money ends at three
            // times the win pay.
            string printed = Game.Run("tap ADBonus", "wait 2", "tap ADBonus", "wait 2");
            Assert.Contains("ad: rewarded video watched", printed);
            Assert.Contains("no button ADBonus", printed);
            Assert.Equal(paid * 3, End.Money);

            Game.Run("tap NextStage", "wait 3");
            Assert.Equal("stage002", Game.Screen("scene"));
            Assert.Equal("Gaming", Game.Screen("state"));
        }

        [Fact]
        public void HomeReplayAndStoreLeadOnAndAnInterstitialFollowsStagesPastOneWithoutAnAd()
        {
            Game.Boot();
            Game.PlayStage(1);
            End.Win(200);
            // Going home from stage 1 shows no interstitial and selects stage 2.
            string printed = Game.Run("tap Home", "wait 4");
            Assert.Equal("MainTitle", Game.Screen("scene"));
            Assert.Equal("2", Game.Screen("selected"));
            Assert.DoesNotContain("interstitial", printed);

            Game.Run("tap Stage2", "tap Stage2", "wait 3");
            End.Win(200);
            // Replaying stage 2 without watching the bonus ad shows an interstitial.
            printed = Game.Run("tap Replay", "wait 3");
            Assert.Equal("stage002", Game.Screen("scene"));
            Assert.Contains("ad: interstitial shown", printed);

            End.Win(200);
            // Watching the bonus ad before going home means no interstitial follows.
            printed = Game.Run("tap ADBonus", "tap Home", "wait 4");
            Assert.DoesNotContain("interstitial", printed);

            Game.Run("tap Stage3", "tap Stage3", "wait 3");
            End.Win(200);
            // Stage 3 opens the rating panel, which is closed before GoStore; the store button
            // leads back to the title with the store panel open.
            Game.Run("tap RateUsClose", "wait 1", "tap GoStore", "wait 4");
            Assert.Equal("MainTitle", Game.Screen("scene"));
            Assert.Contains("StorePanel", Game.Screen("panels"));
        }

        [Fact]
        public void NoAdsPlayersGetTheBonusAtOnceAndSeeNoInterstitial()
        {
            Game.Boot();
            ValueManager.GetInstance.NoAdsSaver.SetValue(true);
            Game.PlayStage(2);
            GameManager.GetInstance.inGameInfos.RewardMoney = 200;
            string printed = End.Win(105);
            // With no ads, the 150 win pay and its doubled bonus are paid together, 450, and the
            // ad button is gone.
            Assert.Equal(150 * 3, End.Money);
            Assert.False(Game.CanTap("ADBonus"));
            printed += Game.Run("tap Home", "wait 4");
            // The cross-promotion line is taken out first, so any other ad line fails the test.
            Assert.DoesNotContain("ad: ", printed.Replace("ad: cross promotion shown", ""));
        }
    }
}
