/*
 * Builds the whole title screen from code. Build makes the camera and a 1242 by 2208 canvas, and
 * the Build* helpers fill each panel's component fields with the objects they create. Build then
 * adds TitleUIPannel to the canvas and links it both ways with the stage select, upgrade panel,
 * store and close prompt. The call order carries data: BuildUpgrade must run before BuildStore,
 * because AdStack reads the upgrade cards' lock objects. The store's click handlers reach
 * TitleUIPannel only through a field that Build fills after BuildStore returns. Consum, Timer and
 * AdStack create the store's three repeated button kinds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// MainTitle's own UI: the stage select with 60 stage and 3 tutorial buttons, the upgrade panel,
    /// the store, the close prompt and the cross promotion, driven by TitleUIPannel; and two test models.
    /// </summary>
    public static class TitleScene
    {
        /// <summary>
        /// Kept in CardCategory order, so categories[c] names the row built for (CardCategory)c in
        /// BuildUpgrade.
        /// </summary>
        static readonly string[] categories = { "Unit", "Build", "Skill" };

        public static void Build()
        {
            Scenes.MainCamera(100);
            RectTransform canvas = Ui.Canvas("TitleCanvas", 0);
            // Same size as the canvas and centred on it, so it covers the whole 1242 by 2208 area.
            RectTransform titlePanel = Ui.Rect("TitlePanel", canvas, 0, 0, 1242, 2208);
            Ui.Image("TitleBackground", titlePanel, 0, 0, 1242, 2208, true);

            // The panel has zero size; it only carries the CrossPromotion component that
            // SlideToFirst receives further down.
            GameObject promotion = Ui.Panel("CrossPromotion", canvas, true, 0, 0, 0, 0);
            Percent.CrossPromotion crossPromotion = promotion.AddComponent<Percent.CrossPromotion>();

            // Half of 2208 is 1104, so this anchor sits on the top edge and the one at -1104 sits
            // on the bottom edge. FixingPanel's centre is therefore 330 below the top, and
            // LowButtons at y 125 with height 250 rests exactly on the bottom edge.
            RectTransform top = Ui.Rect("TopAnchor", titlePanel, 0, 1104, 0, 0);
            RectTransform fixing = Ui.Rect("FixingPanel", top, 0, -330, 1242, 300);
            RectTransform bottom = Ui.Rect("BottomAnchor", titlePanel, 0, -1104, 0, 0);
            // The cast holds because Ui.Rect always creates its object with a RectTransform.
            RectTransform low = (RectTransform)Ui.Image("LowButtons", bottom, 0, 125, 1242, 250, true).transform;

            // Built before TitleUIPannel, so it wakes first and hears the SHOW its Awake asks for.
            RectTransform list = Ui.Rect("PromotionList", fixing, 200, 0, 200, 200);
            list.gameObject.AddComponent<ScrollRect>();
            list.gameObject.AddComponent<Percent.View.SlideToFirst>().crossPromotion = crossPromotion;
            Image icon = Ui.Image("PromotionIcon", list, 0, 0, 180, 180);
            // RandomImage gets the icon Image plus three named sprites to draw from.
            RandomImage icons = icon.gameObject.AddComponent<RandomImage>();
            icons.myImage = icon;
            icons.images = new[] { Ui.Sprite("Promotion0"), Ui.Sprite("Promotion1"), Ui.Sprite("Promotion2") };

            StageSelectPanel stages = BuildStageSelect(titlePanel, fixing);
            UpgradePanel upgrade = BuildUpgrade(titlePanel);
            // Must come after BuildUpgrade, because AdStack reads upgrade.upgradeCardButtonPanels
            // to put a second stack label on each green card.
            StorePanel store = BuildStore(canvas, upgrade);

            GameObject closeRoot = Ui.Backdrop("ClosePanel", canvas, true).gameObject;
            Ui.Text("CloseText", closeRoot.transform, "Press back again to quit");
            ClosePanel close = closeRoot.AddComponent<ClosePanel>();
            // Hidden after ClosePanel is added; ClosePanelOnOff flips activeSelf, so the first
            // call shows the prompt.
            closeRoot.SetActive(false);

            // Added last, so every panel it is given already exists; the next lines link it and
            // the panels in both directions.
            TitleUIPannel title = canvas.gameObject.AddComponent<TitleUIPannel>();
            stages.myTitleUiPanel = title;
            stages.fixingPanelTrf = fixing;
            stages.fixingLowButtonsTrf = low;
            // The upgrade panel's RectTransform, taken from the myTrf that BuildUpgrade stored.
            stages.levelUpPanelTrf = upgrade.myTrf;
            upgrade.myTitleUiPanel = title;
            store.myTitileUIPannel = title;
            title.TitlePanelTrf = titlePanel;
            title.StorePanelTrf = (RectTransform)store.transform;
            title.myStorePanel = store;
            title.myStageSelectPanel = stages;
            title.myUpgradePanel = upgrade;
            title.closePanel = close;
            // These are the store's TimeUIAD timers from Timer, so the title and the store share
            // the same two objects.
            title.freeCoinButton = store.FreeCoinBtn;
            title.freeJamButton = store.FreeJamBtn;
            title.OnColor = new Color(1, 0.8f, 0.2f);
            title.OnTextColor = Color.white;
            title.OffColor = new Color(0.3f, 0.3f, 0.3f);
            title.OffTextColor = new Color(0.6f, 0.6f, 0.6f);

            // Both tabs are 516.5 wide and centred at -300 and +300. They span -558.25 to -41.75
            // and 41.75 to 558.25, leaving an 83.5 gap in the middle of the 1242-wide bar.
            title.stageButton = Tab("StageTab", low, title.SetStageSelectTween, -300);
            title.StageText = Ui.Text("StageTabText", title.stageButton.myTrf, "STAGE");
            // The second label line sits 40 below the first one inside the same tab.
            title.StageText2 = Ui.Text("StageTabText2", title.stageButton.myTrf, "SELECT", 0, -40);
            title.upgradeButton = Tab("UpgradeTab", low, title.SetUpgradeTween, 300);
            title.UpgradeText = Ui.Text("UpgradeTabText", title.upgradeButton.myTrf, "UPGRADE");
            title.UpgradeIconImage = Ui.Image("UpgradeIcon", title.upgradeButton.myTrf, -150, 0, 80, 80);
            // Each arrow is centred above its tab's x at y 140. At 60 high it reaches from 110 to
            // 170, across the bar's top edge at 125.
            title.StageArrow = Ui.Image("StageArrow", low, -300, 140, 60, 60).gameObject.AddComponent<DOTweenAnimation>();
            title.UpgradeArrow = Ui.Image("UpgradeArrow", low, 300, 140, 60, 60).gameObject.AddComponent<DOTweenAnimation>();

            Button storeButton = Ui.Button("Store", fixing, title.StorePanelTween, 450, 0, 200, 200);
            // Placed at 80,80 inside the 200 by 200 store button, so it overlaps the button's
            // top-right corner at 100,100.
            title.RedIcon = Ui.Image("RedIcon", storeButton.transform, 80, 80, 40, 40).gameObject;
            // The four small buttons are spaced 140 apart, at x -500, -360, -220 and -80.
            Ui.Button("Facebook", fixing, title.Btn_FaceBookButton, -500, 0, 120, 120);
            Ui.Button("Youtube", fixing, title.Btn_YoutubeButton, -360, 0, 120, 120);
            Ui.Button("Rate", fixing, title.Btn_StarButton, -220, 0, 120, 120);
            Button privacy = Ui.Button("Privacy", fixing, null, -80, 0, 120, 120);
            // Created with no handler, because showPrivacy belongs to a PrivacyButton that can
            // only be added once the button's object exists.
            privacy.onClick.AddListener(privacy.gameObject.AddComponent<PrivacyButton>().showPrivacy);

            BuildTestModels();
        }

        /// <summary>
        /// The developer's test models the scene keeps, which nothing in the game calls: a unit
        /// playing MoveTest's motions and a cannon lobbing a RedBullet at its target.
        /// </summary>
        static void BuildTestModels()
        {
            Transform prefabs = GameRoot.Child("TestPrefabs", null, false).transform;
            GameObject unit = GameRoot.Child("MoveTestUnit", null);
            // The unit and the cannon are placed as a mirrored pair, at x 40 and x -40, both at z
            // -40.
            unit.transform.position = new Vector3(40, 0, -40);
            unit.AddComponent<Animator>().runtimeAnimatorController = Prefabs.Controller(
                Motion("Idle", true, "isIdle"), Motion("Dead", false, "isDead"), Motion("Attack", true, "Attack"), Motion("Walking", true, "isWalking"));
            MoveTest motions = unit.AddComponent<MoveTest>();
            motions.atkParti = GameRoot.Child("AttackParticle", prefabs).AddComponent<ParticleSystem>();
            motions.partiPos = GameRoot.Child("ParticlePos", unit.transform).transform;
            // The particle point is 1 up and 2 forward in the unit's local space.
            motions.partiPos.localPosition = new Vector3(0, 1, 2);

            GameObject cannon = GameRoot.Child("Cannon", null);
            cannon.transform.position = new Vector3(-40, 0, -40);
            Cannon shooter = cannon.AddComponent<Cannon>();
            shooter.go_bullet = GameRoot.Child("RedBullet", prefabs);
            shooter.go_bullet.AddComponent<RedBullet>();
            shooter.startTr = GameRoot.Child("Muzzle", cannon.transform).transform;
            // In the cannon's local space the muzzle is 2 up and 1 forward, and the target below
            // is on the ground 30 forward.
            shooter.startTr.localPosition = new Vector3(0, 2, 1);
            shooter.endTr = GameRoot.Child("CannonTarget", cannon.transform).transform;
            shooter.endTr.localPosition = new Vector3(0, 0, 30);
        }

        /// <summary>
        /// Passes the name, 1f and the loop flag to Prefabs.State, then stores the parameter name
        /// on the returned state as its condition.
        /// </summary>
        static AnimatorState Motion(string name, bool loop, string condition)
        {
            AnimatorState state = Prefabs.State(name, 1f, loop, null, null);
            state.condition = condition;
            return state;
        }

        /// <summary>
        /// Creates a 516.5 by 228 tab button and caches its RectTransform and Image on a
        /// UiInformations. Build keeps it as stageButton or upgradeButton and hangs the labels on
        /// its myTrf.
        /// </summary>
        static UiInformations Tab(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x)
        {
            Button button = Ui.Button(name, parent, onClick, x, 0, 516.5f, 228);
            UiInformations info = button.gameObject.AddComponent<UiInformations>();
            info.myTrf = (RectTransform)button.transform;
            info.myImage = button.GetComponent<Image>();
            return info;
        }

        static StageSelectPanel BuildStageSelect(RectTransform titlePanel, RectTransform fixing)
        {
            RectTransform t = Ui.Rect("StageSelectPanel", titlePanel, 0, 0, 1242, 2208);
            StageSelectPanel panel = t.gameObject.AddComponent<StageSelectPanel>();
            panel.myTrf = t;
            panel.Stage_btn = Ui.Sprite("Stage_btn");
            panel.Selected_Stage_btn = Ui.Sprite("Selected_Stage_btn");
            panel.stagePanelTrf = Ui.Rect("StagePanel", t, 0, 0, 1242, 2208);
            panel.myViewPortTrf = Ui.Rect("StageViewport", panel.stagePanelTrf, 0, 0, 1242, 2208);
            // A single "Stage" label in the fixing panel, 60 above its centre; every stage button
            // gets it as StageFixingText.
            Text fixingText = Ui.Text("StageFixingText", fixing, "Stage", 0, 60);
            panel.stageText = Ui.Text("SelectedStageText", fixing, "", 0, 0);

            panel.myTutorialStageSelectButtons = new StageSelectButton[3];
            for (int i = 0; i < 3; i++)
            {
                // Tutorial buttons sit on one row at y 640 with x -300, 0 and 300; they are
                // numbered 1 to 3 and labelled T1 to T3.
                StageSelectButton button = StageButton("Tutorial" + (i + 1), panel, fixingText, -300 + i * 300, 640);
                button.isTutorialStage = true;
                button.myStageValue = i + 1;
                button.StageText.text = "T" + (i + 1);
                // Placed at 60,60, the top-right quarter of the 200 by 200 button.
                button.jam = Ui.Image("Jam", button.transform, 60, 60, 50, 50).gameObject;
                panel.myTutorialStageSelectButtons[i] = button;
            }
            panel.myStageSelectButtons = new StageSelectButton[60];
            for (int i = 0; i < 60; i++)
            {
                // The 60 stage buttons form 5 columns of 230 and 12 rows of 246, with the row
                // found by integer division. For i = 7: column 7 % 5 = 2 gives x 0, and row 7 / 5
                // = 1 gives y 154. The last, i = 59, lands at x 460, y -2306.
                panel.myStageSelectButtons[i] = StageButton("Stage" + (i + 1), panel, fixingText, -460 + (i % 5) * 230, 400 - (i / 5) * 246);
            }
            // Starts hidden, inside the viewport with the stage buttons.
            panel.BounsPanel = (RectTransform)Ui.Image("BonusPanel", panel.myViewPortTrf, 0, 0, 120, 60).transform;
            panel.BounsPanelText = Ui.Text("BonusText", panel.BounsPanel, "");
            panel.BounsPanel.gameObject.SetActive(false);

            // Each curtain is 621 wide, half the canvas, centred at plus or minus 310.5. Together
            // they cover -621 to 621 with no gap.
            panel.LeftCutton = Ui.Image("TitleLeftCutton", t, -310.5f, 0, 621, 2208);
            panel.RightCutton = Ui.Image("TitleRightCutton", t, 310.5f, 0, 621, 2208);
            panel.LeftCuttonTrf = (RectTransform)panel.LeftCutton.transform;
            panel.RightCuttonTrf = (RectTransform)panel.RightCutton.transform;
            // Centred at x 600 and 30 wide, so it spans 585 to 615, inside the right edge at 621.
            RectTransform scrollbar = Ui.Rect("StageScrollbar", panel.stagePanelTrf, 600, 0, 30, 2208);
            scrollbar.gameObject.AddComponent<Scrollbar>();
            scrollbar.gameObject.AddComponent<ScrollToTop>();
            return panel;
        }

        static StageSelectButton StageButton(string name, StageSelectPanel panel, Text fixingText, float x, float y)
        {
            // Created with no handler; btn_React is attached once the StageSelectButton component
            // exists.
            Button b = Ui.Button(name, panel.myViewPortTrf, null, x, y, 200, 200);
            StageSelectButton button = b.gameObject.AddComponent<StageSelectButton>();
            b.onClick.AddListener(button.btn_React);
            button.myImage = b.GetComponent<Image>();
            button.myStageSelectPanel = panel;
            button.StageText = Ui.Text("StageNumber", b.transform);
            button.StageFixingText = fixingText;
            button.RateStarObject = new GameObject[3];
            // Three stars at x -60, 0 and 60, 80 below the centre; all start hidden.
            for (int s = 0; s < 3; s++)
            {
                button.RateStarObject[s] = Ui.Image("Star" + s, b.transform, -60 + s * 60, -80, 50, 50).gameObject;
                button.RateStarObject[s].SetActive(false);
            }
            return button;
        }

        static UpgradePanel BuildUpgrade(RectTransform titlePanel)
        {
            // Centred at x 2048 with half-width 621, the panel starts at 1427, entirely right of
            // the canvas edge at 621.
            RectTransform t = Ui.Rect("UpgradePanel", titlePanel, 2048, 0, 1242, 2208);
            UpgradePanel panel = t.gameObject.AddComponent<UpgradePanel>();
            panel.myTrf = t;
            panel.myPriceBalanceInfo = Balance.Prices();
            panel.ViewTrf = Ui.Rect("UpgradeView", t, 0, 0, 1242, 2208);

            panel.upgradeCardButtonPanels = new upgradeCards[3];
            for (int c = 0; c < 3; c++)
            {
                // Rows are 500 tall and spaced 520 apart, at y 500, -20 and -540 for Unit, Build
                // and Skill.
                RectTransform row = Ui.Rect(categories[c] + "Cards", panel.ViewTrf, 0, 500 - c * 520, 1242, 500);
                upgradeCards cards = new upgradeCards();
                cards.upgradeCardButtons = new UpgradeCardButton[4];
                for (int color = 0; color < 4; color++)
                {
                    // Cards are at x -465, -215, 35 and 285; both casts depend on the loop indexes
                    // following CardCategory and ColorEnum order.
                    cards.upgradeCardButtons[color] = CardButton(panel, row, (CardCategory)c, (ColorEnum)color, -465 + color * 250);
                }
                // The cooldown bar is 900 by 90 and sits at y -200, below the four cards in the
                // same row.
                cards.coolTimeUpgradeButton = CoolTimeButton(panel, row, (CardCategory)c);
                panel.upgradeCardButtonPanels[c] = cards;
            }

            RectTransform castle = Ui.Rect("CastlePanel", panel.ViewTrf, 0, 950, 1242, 300);
            panel.spriteRen = Ui.Image("Castle", castle, -400, 0, 200, 200);
            panel.levelText = Ui.Text("CastleLevel", castle, "", -100, 60);
            panel.hpText = Ui.Text("CastleHp", castle, "", -100, 0);
            panel.priceText = Ui.Text("CastlePrice", castle, "", 300, -60);
            // The button is 200 by 100 by default and calls btnReactUpgradeCastle.
            Button upgrade = Ui.Button("CastleUpgrade", castle, panel.btnReactUpgradeCastle, 300, 0);
            panel.NexusUpgradeBtn = upgrade.gameObject;
            panel.castleUpgradeFrame = castle;

            panel.GemValueTexts = new Text[4];
            for (int color = 0; color < 4; color++)
            {
                // Four gem texts at x -375, -125, 125 and 375, each named from its ColorEnum
                // value.
                panel.GemValueTexts[color] = Ui.Text(((ColorEnum)color) + "GemValue", panel.ViewTrf, "", -375 + color * 250, -1000);
            }
            return panel;
        }

        static UpgradeCardButton CardButton(UpgradePanel panel, RectTransform row, CardCategory category, ColorEnum color, float x)
        {
            // The category name followed by the colour name, used as a prefix so each card's child
            // names are unique.
            string name = category.ToString() + color;
            RectTransform card = Ui.Rect(name + "Card", row, x, 60, 240, 380);
            UpgradeCardButton button = card.gameObject.AddComponent<UpgradeCardButton>();
            button.myUpgradePanel = panel;
            button.myCardCategory = category;
            button.myColorEnum = color;
            button.ActiveColor = Color.white;
            button.DisableColor = new Color(0.5f, 0.5f, 0.5f);
            // Equip and Swap use the same 240 by 260 area; Swap starts hidden, so Equip takes the
            // touches until it is shown.
            Ui.Button(name + "Equip", card, button.DoChangeModeOn, 0, 60, 240, 260);
            button.ViewLevelText = Ui.Text("Level", card, "", 0, 150);
            Button levelUp = Ui.Button(name + "LevelUp", card, button.DoUpgrade, 0, -140, 240, 100);
            button.LevelUpText = Ui.Text("LevelUpText", levelUp.transform, "LEVEL UP", 0, 25);
            button.CoinIconImage = Ui.Image("CoinIcon", levelUp.transform, -70, -20, 40, 40);
            button.ViewPriceText = Ui.Text("Price", levelUp.transform, "", 30, -20);
            button.CheckImage = Ui.Image("Check", card, 90, 160, 50, 50);
            button.CheckImage.gameObject.SetActive(false);
            button.ChangeButtonImage = Ui.Button(name + "Swap", card, button.DoChangeSwap, 0, 60, 240, 260).GetComponent<Image>();
            button.ChangeButtonImage.gameObject.SetActive(false);
            // The lock covers the whole card and catches raycasts. As the last child it draws on
            // top and blocks the card's buttons while active.
            button.LockObject = Ui.Image("Lock", card, 0, 0, 240, 380, true).gameObject;
            button.LockObject.SetActive(false);
            return button;
        }

        static CoolTimeUpgradeButton CoolTimeButton(UpgradePanel panel, RectTransform row, CardCategory category)
        {
            // No handler yet; BtnReact is attached after the component is added.
            Button b = Ui.Button(category + "CoolTime", row, null, 0, -200, 900, 90);
            CoolTimeUpgradeButton button = b.gameObject.AddComponent<CoolTimeUpgradeButton>();
            b.onClick.AddListener(button.BtnReact);
            button.myUpgradePanel = panel;
            button.myCardCategory = category;
            button.ActiveColor = Color.white;
            button.DisableColor = new Color(0.5f, 0.5f, 0.5f);
            // The level, spawn, label, coin and price items run left to right at x -350, -150,
            // 100, 250 and 350 inside the 900-wide bar.
            button.ViewLevelText = Ui.Text("Level", b.transform, "", -350, 0);
            button.ViewSpawnText = Ui.Text("Spawn", b.transform, "", -150, 0);
            button.LevelUpText = Ui.Text("LevelUpText", b.transform, "LEVEL UP", 100, 0);
            button.CoinIconImage = Ui.Image("CoinIcon", b.transform, 250, 0, 40, 40);
            button.ViewPriceText = Ui.Text("Price", b.transform, "", 350, 0);
            return button;
        }

        static ConsumButton Consum(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x, float y)
        {
            Button b = Ui.Button(name, parent, onClick, x, y, 500, 200);
            ConsumButton consum = b.gameObject.AddComponent<ConsumButton>();
            consum.myImage = b.GetComponent<Image>();
            consum.myTrf = (RectTransform)b.transform;
            // The bought flag is saved under the button's name plus "Bought", so NoAds uses
            // "NoAdsBought", and it defaults to false.
            consum.myComsumSaver = Inspector.BoolSaver(name + "Bought", false);
            consum.fadeImage = Ui.Image("Fade", b.transform, 0, 0, 500, 200);
            // The overlay's alpha is zero, so it starts fully transparent over the button.
            consum.fadeImage.color = new Color(0, 0, 0, 0);
            consum.HitIcon = Ui.Image("HitIcon", b.transform, 200, 70, 80, 80);
            consum.HitTween = consum.HitIcon.gameObject.AddComponent<DOTweenAnimation>();
            consum.fadeText = Ui.Text("FadeText", b.transform, name);
            return consum;
        }

        /// <summary>
        /// Only stores the duration and a saver name of the button's name plus "Timer"; the caller
        /// attaches the click handler.
        /// </summary>
        static TimeUIAD Timer(string name, Transform parent, float x, float y, int seconds)
        {
            Button b = Ui.Button(name, parent, null, x, y, 400, 200);
            TimeUIAD timer = b.gameObject.AddComponent<TimeUIAD>();
            timer.myTrf = (RectTransform)b.transform;
            timer.rayBtn = b.GetComponent<Image>();
            timer.ADbutton = Ui.Image("ADIcon", b.transform, -120, 0, 80, 80);
            timer.TimeText = Ui.Text("Time", b.transform, "", 0, -60);
            timer.RedIcon = Ui.Image("RedIcon", b.transform, 170, 80, 40, 40).gameObject;
            timer.timerValue = seconds;
            timer.timeSaverName = name + "Timer";
            return timer;
        }

        /// <summary>
        /// Sits at x 300 and is 500 by 150. Its second label goes into the lock object of the green
        /// card in the given category's upgrade row, so one count shows in both the store and the
        /// upgrade panel.
        /// </summary>
        static ButtonADStack AdStack(string name, Transform parent, CardCategory category, float y, UpgradePanel upgrade)
        {
            Button b = Ui.Button(name, parent, null, 300, y, 500, 150);
            ButtonADStack stack = b.gameObject.AddComponent<ButtonADStack>();
            stack.myCardCategory = category;
            stack.myIntSaver = Inspector.IntSaver(name + "Stack");
            stack.StorePanelStackText = Ui.Text("Stack", b.transform, "", 150, 0);
            stack.fadeImage = Ui.Image("Fade", b.transform, 0, 0, 500, 150);
            stack.fadeImage.color = new Color(0, 0, 0, 0);
            // Indexing by (int)category works because BuildUpgrade stored the rows in CardCategory
            // order.
            GameObject lockObject = upgrade.upgradeCardButtonPanels[(int)category].upgradeCardButtons[(int)ColorEnum.Green].LockObject;
            stack.UpgradePanelStackText = Ui.Text("Stack", lockObject.transform, "");
            return stack;
        }

        static StorePanel BuildStore(RectTransform canvas, UpgradePanel upgrade)
        {
            Image backdrop = Ui.Backdrop("StorePanel", canvas);
            RectTransform t = (RectTransform)backdrop.transform;
            // The same 2048 offset as the upgrade panel, so the store also starts wholly right of
            // the canvas.
            t.anchoredPosition = new Vector2(2048, 0);
            StorePanel store = backdrop.gameObject.AddComponent<StorePanel>();
            store.myUpgradePanel = upgrade;
            store.easeType = Ease.InQuart;

            store.JamUis = new JamUI[4];
            for (int c = 0; c < 4; c++)
            {
                // Four gem counters at x -375 to 375 in 250 steps, at y 950.
                store.JamUis[c] = Gems.Counter(((ColorEnum)c).ToString(), t, -375 + c * 250, 950, 10);
            }
            store.noAdsButton = Consum("NoAds", t, store.GetNoAds, -300, 700);
            store.BeginnerPackageBtn = Consum("BeginnerPackage", t, store.GetBeginnerPackagae, 300, 700);
            store.GreenPackageBtn = Consum("GreenPackage", t, store.GetGreenPackagae, -300, 450);
            store.smallCoinButtonTrf = (RectTransform)Ui.Button("SmallCoin", t, store.GetSmallCoin, -400, 200, 300, 200).transform;
            store.middleCoinButtonTrf = (RectTransform)Ui.Button("MiddleCoin", t, store.GetMiddleCoin, 0, 200, 300, 200).transform;
            store.bigCoinButtonTrf = (RectTransform)Ui.Button("BigCoin", t, store.GetBigCoin, 400, 200, 300, 200).transform;
            store.JamPackageButtonTrf = (RectTransform)Ui.Button("JamPackage", t, store.GetJamPackagae, 300, 450, 500, 200).transform;
            // The four colour packages are 230 wide at x -465, -155, 155 and 465, leaving 80
            // between neighbours.
            store.redJamPackageButtonTrf = (RectTransform)Ui.Button("RedJamPackage", t, store.GetRedJamPackagae, -465, -50, 230, 200).transform;
            store.yellowJamPackageButtonTrf = (RectTransform)Ui.Button("YellowJamPackage", t, store.GetYellowJamPackagae, -155, -50, 230, 200).transform;
            store.blueJamPackageButtonTrf = (RectTransform)Ui.Button("BlueJamPackage", t, store.GetBlueJamPackagae, 155, -50, 230, 200).transform;
            store.greenJamPackageButtonTrf = (RectTransform)Ui.Button("GreenJamPackage", t, store.GetGreenJamPackagae, 465, -50, 230, 200).transform;

            // The free jam timer gets 600 seconds and the free coin timer 300 seconds; the
            // handlers are added once the buttons exist.
            store.FreeJamBtn = Timer("FreeJam", t, -300, -300, 600);
            store.FreeJamBtn.GetComponent<Button>().onClick.AddListener(store.GetFreeJam);
            store.FreeCoinBtn = Timer("FreeCoin", t, 300, -300, 300);
            store.FreeCoinBtn.GetComponent<Button>().onClick.AddListener(store.GetFreeCoin);
            store.FreeCoinText = Ui.Text("FreeCoinText", store.FreeCoinBtn.transform, "", 0, 60);

            Ui.Text("GreenUnlockText", t, "Unlock green cards", -300, -600);
            // The three green-unlock stacks are 150 tall, at y -550, -720 and -890, spaced 170
            // apart.
            store.GreenUnitADStack = AdStack("GreenUnitAD", t, CardCategory.Unit, -550, upgrade);
            store.GreenUnitADStack.GetComponent<Button>().onClick.AddListener(store.GetGreenUnitStack);
            store.GreenBuildADStack = AdStack("GreenBuildAD", t, CardCategory.Build, -720, upgrade);
            store.GreenBuildADStack.GetComponent<Button>().onClick.AddListener(store.GetGreenBuildStack);
            store.GreenSkillADStack = AdStack("GreenSkillAD", t, CardCategory.Skill, -890, upgrade);
            store.GreenSkillADStack.GetComponent<Button>().onClick.AddListener(store.GetGreenSkillStack);

            Ui.Button("Restore", t, store.DoRestore, -400, -1000, 300, 120);
            // The lambda reads store.myTitileUIPannel when clicked. Build only sets that field
            // after BuildStore returns, so the handler cannot be bound to the panel here.
            Ui.Button("StoreBack", t, null, 400, 1000, 200, 120).onClick.AddListener(() => store.myTitileUIPannel.TitlePanelTween());
            // Created inactive; it is a full-size backdrop, so while shown it catches touches
            // meant for the store below.
            store.LoadingPanel = Ui.Backdrop("LoadingPanel", t, false).gameObject;
            Image spinner = Ui.Image("Spinner", store.LoadingPanel.transform, 0, 0, 160, 160);
            spinner.gameObject.AddComponent<Percent.Tween.RotateTween>().rotationSpeed = 10;
            // The components were added while the store was active, and the whole store now starts
            // hidden.
            backdrop.gameObject.SetActive(false);
            return store;
        }
    }
}
