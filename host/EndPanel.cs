using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The end-of-stage panel: win and lose boxes with their texts and AD button, the rate stars with
    /// particles and falling coins, the gem panel and the buttons that lead on.
    /// </summary>
    public static class EndPanel
    {
        static EndBoxPanelInfos Box(RectTransform box, StageEndPanel end, bool win)
        {
            EndBoxPanelInfos info = new EndBoxPanelInfos();
            info.StageText = Ui.Text("StageText", box, "", 0, 500);
            info.GoldText = Ui.Text("GoldText", box, "", 0, 100);
            Button ad = Ui.Button("ADBonus", box, end.Btn_ADButtonClick, 0, -150, 500, 150);
            info.ADButtonImage = ad.GetComponent<Image>();
            info.ADIconImage = Ui.Image("ADIcon", ad.transform, -180, 0, 80, 80);
            info.PlusText = Ui.Text("PlusText", ad.transform, "+", -100, 0);
            info.CoinIconImage = Ui.Image("CoinIcon", ad.transform, -40, 0, 60, 60);
            info.BonusGoldText = Ui.Text("BonusGoldText", ad.transform, "", 80, 0);
            if (win)
            {
                info.X5Image = Ui.Image("X5", ad.transform, 220, 60, 100, 60);
                info.X5Text = Ui.Text("X5Text", info.X5Image.transform, "x2");
                info.x5Tween = info.X5Image.gameObject.AddComponent<DOTweenAnimation>();
            }
            Ui.Button("Home", box, end.Btn_ComeBackHome, -300, -400);
            Ui.Button("Replay", box, end.Btn_Replay, 0, -400);
            Ui.Button("GoStore", box, end.Btn_GoStore, 0, -600);
            return info;
        }

        public static StageEndPanel Build(RectTransform canvas, Transform prefabs)
        {
            Image backdrop = Ui.Backdrop("StageEndPanel", canvas);
            StageEndPanel end = backdrop.gameObject.AddComponent<StageEndPanel>();
            end.easeType = Ease.InQuart;

            end.WinPanel = Ui.Panel("WinPanel", backdrop.transform);
            end.winPanelTrf = (RectTransform)Ui.Image("WinBox", end.WinPanel.transform, 0, 0, 1000, 1600).transform;
            end.winPanelBoxInfos = Box(end.winPanelTrf, end, true);
            end.WinText = (RectTransform)Ui.Text("WinText", end.winPanelTrf, "VICTORY", 0, 700).transform;
            end.NextStageButton = Ui.Button("NextStage", end.winPanelTrf, end.Btn_GoNextStage, 300, -400).gameObject;
            Ui.Button("Ranking", end.winPanelTrf, end.Btn_Ranking, 300, -600);

            end.RateStars = new Image[3];
            end.RateStarsParticleSystem = new ParticleSystem[3];
            end.RateStarsParticleTrf = new RectTransform[3];
            end.fallCoinPoolManagers = new FallCoinPoolManager[3];
            for (int i = 0; i < 3; i++)
            {
                float x = -250 + i * 250;
                end.RateStars[i] = Ui.Image("RateStar" + i, end.winPanelTrf, x, 300, 200, 200);
                end.RateStars[i].gameObject.SetActive(false);
                end.RateStarsParticleTrf[i] = Ui.Rect("StarParticle" + i, end.winPanelTrf, x, 300, 200, 200);
                end.RateStarsParticleSystem[i] = end.RateStarsParticleTrf[i].gameObject.AddComponent<ParticleSystem>();
                end.RateStarsParticleTrf[i].gameObject.SetActive(false);
                FallCoinPoolManager coins = Ui.Rect("FallCoins" + i, end.winPanelTrf, x, 300, 0, 0).gameObject.AddComponent<FallCoinPoolManager>();
                coins.poolObject = (RectTransform)Ui.Image("FallCoin", prefabs, 0, 0, 60, 60).transform;
                end.fallCoinPoolManagers[i] = coins;
            }

            end.JamPanel = Ui.Panel("JamPanel", end.winPanelTrf, false, 0, -800, 1000, 300);
            end.JamStarIcon = Ui.Image("JamStarIcon", end.winPanelTrf, 400, 300, 80, 80).gameObject;
            end.JamStarIcon.SetActive(false);
            end.JamImage = Ui.Image("JamImage", end.JamPanel.transform, 0, 80, 120, 120);
            end.jamImageTrf = (RectTransform)end.JamImage.transform;
            end.BonusText = Ui.Text("BonusText", end.JamPanel.transform, "+1%", 0, -40);
            end.JamImages = new Sprite[4];
            end.JamColors = new[] { new Color(1, 0.2f, 0.2f), new Color(1, 0.9f, 0.2f), new Color(0.2f, 0.5f, 1), new Color(0.3f, 0.9f, 0.3f) };
            end.JamUis = new JamUI[4];
            for (int c = 0; c < 4; c++)
            {
                string color = ((ColorEnum)c).ToString();
                end.JamImages[c] = Ui.Sprite(color + "Jam");
                end.JamUis[c] = Gems.Counter(color, end.JamPanel.transform, -375 + c * 250, -120, 2);
            }

            end.LosePanel = Ui.Panel("LosePanel", backdrop.transform, false);
            end.losePanelTrf = (RectTransform)Ui.Image("LoseBox", end.LosePanel.transform, 0, 0, 1000, 1600).transform;
            end.losePanelBoxInfos = Box(end.losePanelTrf, end, false);
            backdrop.gameObject.SetActive(false);
            return end;
        }
    }

    public static class Gems
    {
        /// <summary>
        /// One colour's gem counter with its icon and a pool of icons that fly to it.
        /// </summary>
        public static JamUI Counter(string color, Transform parent, float x, float y, int icons)
        {
            JamUI ui = new JamUI();
            ui.FramJamIconTrf = (RectTransform)Ui.Image(color + "JamIcon", parent, x, y, 80, 80).transform;
            ui.JamUiTexts = Ui.Text(color + "JamText", parent, "0%▲", x + 90, y);
            ui.JamPools = new RectTransform[icons];
            for (int i = 0; i < icons; i++)
            {
                ui.JamPools[i] = (RectTransform)Ui.Image(color + "FlyingJam" + i, parent, x, y, 60, 60).transform;
                ui.JamPools[i].gameObject.SetActive(false);
            }
            return ui;
        }
    }
}
