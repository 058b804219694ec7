/*
 * Checks the settings panels on the title and in a stage, the outside links, the rating panel, and
 * the privacy button that depends on the current culture's region. On asks the host to show one
 * object and reads whether its line reports it active. The tests play through host taps, then read
 * mute flags, quality level and savers directly.
 */
using System.Globalization;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J14 settings on the title and in a stage; J15 links, the rate-us panel and the EU-only privacy
    /// button.
    /// </summary>
    public class SettingTests
    {
        static bool On(string name)
        {
            return Player.Show(name).StartsWith(name + " on");
        }

        [Fact]
        public void SettingsPauseTheStageAndKeepSoundAndQualityChoices()
        {
            Game.Boot();
            SoundManager sound = SoundManager.GetInstance;
            // One tap mutes only the music and another picks quality level 2, which is both
            // applied and saved.
            Game.Run("tap Setting", "tap BGM", "tap Graphic2");
            Assert.True(On("TitleSettingPanel"));
            Assert.True(sound.BGMAudioSource.mute);
            Assert.False(sound.EffectAudioSource.mute);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(2, ValueManager.GetInstance.GrapicValue.GetValue());
            Assert.Contains("Graphic2 on sprite=Graphic2" + System.Environment.NewLine + "      Check on", Player.Show("SettingPanel"));

            // Escape in a running stage opens the in-game settings, which keep the music muted and
            // stop the countdown: the shown time is unchanged after five seconds and moves once
            // the panel closes.
            Game.Run("tap SettingClose", "tap Stage1", "tap Stage1", "wait 5", "key escape");
            Assert.True(On("InGameSettingPanel"));
            Assert.True(sound.BGMAudioSource.mute);
            string time = Game.Screen("time");
            Game.Run("wait 5");
            Assert.Equal(time, Game.Screen("time"));
            Game.Run("tap SettingClose", "wait 1");
            Assert.NotEqual(time, Game.Screen("time"));

            Game.Run("drag 0 0 0 -60", "wait 1");
            Assert.NotEqual("0", Game.Screen("units player"));
            // Muting effects and going home from the in-game settings leaves the title with no
            // player units and both sounds muted and saved off.
            Game.Run("tap Setting", "tap Effect", "tap SettingHome", "wait 3");
            Assert.Equal("MainTitle", Game.Screen("scene"));
            Assert.Equal("0", Game.Screen("units player"));
            Assert.True(sound.EffectAudioSource.mute && sound.BGMAudioSource.mute);
            Assert.False(sound.effectOnOffSaver.GetValue() || sound.bgmOnOffSaver.GetValue());
        }

        [Fact]
        public void LinksOpenTheirUrlsAndTheRateUsPanelBobsAndCloses()
        {
            Game.Boot();
            string links = Game.Run("tap Facebook", "tap Youtube", "tap Rate");
            // Each of the three links prints one open line, so splitting on the prefix gives four
            // pieces.
            Assert.Equal(3, links.Split("open: https://").Length - 1);

            GameControllUIPanel.GetInstance.RateUsOpenTween();
            Game.Run("wait 1");
            RectTransform stars = (RectTransform)GameControllUIPanel.GetInstance.RateUsFrame.GetComponentInChildren<RateUsPanel>().transform;
            float rest = stars.anchoredPosition.y;
            Game.Run("wait 1");
            // A second after the panel settles, the stars have risen more than 50 units, which is
            // the bob.
            Assert.True(stars.anchoredPosition.y > rest + 50);
            Assert.StartsWith("open: https://", Game.Run("tap RateUsStar"));
            Game.Run("tap RateUsClose", "wait 1");
            Assert.False(GameControllUIPanel.GetInstance.RateUsPanel.activeSelf);
        }

        [Fact]
        public void PrivacyShowsOnlyWhereTheTwoLetterRegionIsInTheEu()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            MethodInfo region = typeof(Percent.CrossPromotion).Assembly.GetType("Percent.Util").GetMethod("getRegion", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // A culture whose region part is not two letters is expected to give ZZ.
                CultureInfo.CurrentCulture = new CultureInfo("es-419");
                Assert.Equal("ZZ", region.Invoke(null, null));
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                // Boot runs after each culture change, so the title is built under it; fr-FR shows
                // a working privacy button and en-US none.
                Game.Boot();
                Assert.True(Game.CanTap("Privacy"));
                Assert.Equal("ad: privacy window shown" + System.Environment.NewLine, Game.Run("tap Privacy"));

                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Game.Boot();
                Assert.False(Game.CanTap("Privacy"));
            }
            finally
            {
                // The culture is restored even when an assert fails, since it is shared with the
                // tests that run afterwards.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
