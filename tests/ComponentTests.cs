/*
 * Checks scene components one at a time by reading their state after scripted time. Most tests
 * boot the whole game with Game.Boot and drive it with Game.Run scripts such as "wait 0.5" or "tap
 * Store". Components are reached through Game.Find, or by exact object name through Get. The
 * deleter test uses Host.Player.Start and checks PlayerPrefs through the in-memory stub.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J16: each small component the scenes hold doing its one thing.
    /// </summary>
    public class ComponentTests
    {
        /// <summary>
        /// Returns the T component of the first object in EngineHost.AllObjects whose name matches
        /// exactly. First throws when no object has that name, which fails the calling test.
        /// </summary>
        static T Get<T>(string name)
        {
            return EngineHost.AllObjects().First(o => o.name == name).GetComponent<T>();
        }

        [Fact]
        public void PromotionImagesCycleAndListsScrollBackToTheirStart()
        {
            Game.Boot();
            ScrollRect list = Game.Find<Percent.View.SlideToFirst>().GetComponent<ScrollRect>();
            Assert.Equal(new Vector2(0, 1), list.normalizedPosition);
            RandomImage icons = Game.Find<RandomImage>();
            icons.gameObject.SetActive(false);
            icons.gameObject.SetActive(true);
            // Samples taken 0.25, 0.75, 1.25 and 1.75 s after re-enabling: the same image first,
            // then a new one twice, then the first one again.
            string first = icons.myImage.sprite.name;
            Game.Run("wait 0.25");
            Assert.Equal(first, icons.myImage.sprite.name);
            Game.Run("wait 0.5");
            string second = icons.myImage.sprite.name;
            Assert.NotEqual(first, second);
            Game.Run("wait 0.5");
            Assert.NotEqual(second, icons.myImage.sprite.name);
            Game.Run("wait 0.5");
            Assert.Equal(first, icons.myImage.sprite.name);

            Scrollbar bar = Game.Find<ScrollToTop>().GetComponent<Scrollbar>();
            // Starting from 0.3 shows that repositionScrollbar moves the value to 1 rather than
            // leaving it where it was.
            bar.value = 0.3f;
            Game.Find<ScrollToTop>().repositionScrollbar();
            Assert.Equal(1f, bar.value);
        }

        [Fact]
        public void TheStoreSpinnerTurnsOnlyWhileEnabled()
        {
            Game.Boot();
            Game.Run("tap Store", "wait 1", "tap SmallCoin");
            Percent.Tween.RotateTween spinner = Game.Find<Percent.Tween.RotateTween>();
            Assert.Equal(0f, spinner.transform.eulerAngles.z);
            spinner.enableRotation(true);
            Game.Run("wait 0.2");
            // 70 degrees after 0.2 s is 350 degrees a second, and the angle must hold at 70 once
            // rotation is switched off.
            Assert.Equal(70f, spinner.transform.eulerAngles.z, 2);
            spinner.enableRotation(false);
            Game.Run("wait 0.2");
            Assert.Equal(70f, spinner.transform.eulerAngles.z, 2);
            Assert.Equal(Color.clear, spinner.GetComponent<Image>().color);
        }

        [Fact]
        public void TheCannonLobsACopyOntoItsTargetAndTheTestUnitAttacks()
        {
            Game.Boot();
            Cannon cannon = Game.Find<Cannon>();
            // The template's position is recorded so the last check can show that Shooting moved a
            // copy, not go_bullet itself.
            Vector3 template = cannon.go_bullet.transform.position;
            cannon.Shooting();
            RedBullet shell = Game.Find<RedBullet>();
            Assert.Equal(cannon.startTr.position, shell.transform.position);
            Game.Run("wait 1");
            // Partway through, the shell is above its start point, so its path arcs rather than
            // running flat.
            Assert.True(shell.transform.position.y > cannon.startTr.position.y);
            Game.Run("wait 2");
            Assert.Equal(cannon.endTr.position, shell.transform.position);
            Assert.Equal(template, cannon.go_bullet.transform.position);

            MoveTest unit = Game.Find<MoveTest>();
            unit.Attack();
            Game.Run("wait 0.5");
            Assert.True(unit.animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"));
            // No particle system exists 0.5 s into the attack, and one appears at partiPos by 1 s.
            Assert.Null(Game.Find<ParticleSystem>());
            Game.Run("wait 0.5");
            Assert.Equal(unit.partiPos.position, Game.Find<ParticleSystem>().transform.position);
            Game.Run("wait 0.6");
            Assert.True(unit.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        }

        [Fact]
        public void TheLoadingBarFillsOverASecondThenHides()
        {
            Game.Boot();
            LoadingBar loading = Get<LoadingBar>("LoadingPage");
            loading.LoadingTest();
            Game.Run("wait 0.5");
            Assert.True(loading.gameObject.activeSelf);
            // Compared to one decimal place, so any fill from 0.45 to 0.55 passes halfway through
            // the one-second load.
            Assert.Equal(0.5f, loading.LoadingBarImage.fillAmount, 1);
            Game.Run("wait 0.6");
            Assert.False(loading.gameObject.activeSelf);
            Assert.Equal(1f, loading.LoadingBarImage.fillAmount);
        }

        [Fact]
        public void ADiceRollShowsAfterItsDelayAndTheRollButtonToggles()
        {
            Game.Boot();
            Game.PlayStage(1);
            DiceAnimation dice = Game.Find<DiceAnimation>();
            dice.DiceRot(2);
            // The dice stays hidden at first and is shown within 0.3 s, playing the Blue state for
            // roll 2.
            Assert.False(dice.gameObject.activeSelf);
            Game.Run("wait 0.3");
            Assert.True(dice.gameObject.activeSelf);
            Assert.True(dice.myAnim.GetCurrentAnimatorStateInfo(0).IsName("Blue"));

            MakeUnitButton roll = Game.Find<MakeUnitButton>();
            roll.DisableButton();
            Assert.False(roll.myImage.raycastTarget);
            Assert.Equal(0.5f, roll.myImage.color.a);
            roll.EnableButton();
            Assert.True(roll.myImage.raycastTarget);
            Assert.Equal(1f, roll.myImage.color.a);
        }

        [Fact]
        public void TheDebugPanelStepsUnitLevelsAndSwitchesScenes()
        {
            Game.Boot();
            UnitManagePanel panel = Get<UnitManagePanel>("UnitManagePanel");
            DropCardColors units = GameControllUIPanel.GetInstance.unitCardSlots[0].DB_DropCardDatas;
            panel.DebugLevelUp(1);
            panel.DebugLevelUp(1);
            // After two level-ups, stored Level 2 shows as the label Level.3, one above the stored
            // value.
            Assert.Equal(2, units.colorContentsInfos[1].Level);
            Assert.Equal("Level.3", panel.texts[1].text);
            panel.DebugLevelDown(1);
            Assert.Equal("Level.2", panel.texts[1].text);

            panel.gameObject.SetActive(true);
            panel.myObject.SetActive(false);
            // MoveStage(1) loads MainTitle within a second, hides the panel and shows myObject.
            // The stepped level reappears on UnitYellowCard after the load.
            panel.MoveStage(1);
            Assert.Contains("scene: MainTitle", Game.Run("wait 1"));
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(panel.myObject.activeSelf);
            Assert.Contains("text=\"Level.2\"", Host.Player.Show("UnitYellowCard"));
        }

        [Fact]
        public void TheDeleterWipesPrefsOnlyWithItsFlagOn()
        {
            Host.Player.Start();
            Percent.Deleter deleter = Game.Find<Percent.Deleter>();
            PlayerPrefs.SetInt("Kept", 1);
            // The first copy, made with playerPref false, leaves the key in place. The second
            // copy, made with it true, wipes every pref.
            Object.Instantiate(deleter);
            Assert.True(PlayerPrefs.HasKey("Kept"));
            deleter.playerPref = true;
            Object.Instantiate(deleter);
            Assert.False(PlayerPrefs.HasKey("Kept"));
        }
    }
}
