using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// MainTitle's persistent part: the managers under one root that GameManager guards, with the
    /// in-game HUD, the card data, the pools and the player's nexuses. A second copy built by a later
    /// MainTitle load destroys itself.
    /// </summary>
    public static class GameRoot
    {
        public static GameObject Child(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static void Build()
        {
            UnitPowerInformations power = Balance.Power();
            UpgradeLevelInformation prices = Balance.Prices();

            GameObject root = new GameObject("GameRoot");
            GameManager gameManager = root.AddComponent<GameManager>();
            root.AddComponent<DontDestroyTHis>();
            gameManager.loopStageLevels = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

            EventSystem eventSystem = Child("EventSystem", root.transform).AddComponent<EventSystem>();
            Transform prefabs = Child("Prefabs", root.transform, false).transform;
            Transform pools = Child("Pools", root.transform).transform;

            ValueManager values = Child("ValueManager", root.transform).AddComponent<ValueManager>();
            BuildSound(root.transform);
            Child("IapManager", root.transform).AddComponent<IapManager>();

            RectTransform canvas = Ui.Canvas("GameCanvas", 10);
            canvas.SetParent(root.transform, false);
            RectTransform bottomLeft = Ui.Rect("BottomLeft", canvas, -621, -1104, 0, 0);
            BuildParticles(root.transform, prefabs, pools, canvas, bottomLeft);
            FiledObjectManager field = BuildField(root.transform, power, prices, canvas, bottomLeft);

            GameControllUIPanel panel = canvas.gameObject.AddComponent<GameControllUIPanel>();
            panel.myPowerInformations = power;
            Inspector.Set(panel, "eventSystem", eventSystem);
            Prefabs cards = new Prefabs(prefabs, pools, power);
            BuildController(panel, canvas, cards, prefabs);
            BuildHud(panel, values, canvas);
            StageEndPanel endPanel = EndPanel.Build(canvas, prefabs);
            gameManager.stageEndPanel = endPanel;
            panel.mySettingPlanel = BuildSetting(canvas, endPanel);
            panel.tutorialPanel = BuildTutorial(canvas, bottomLeft);
            BuildPopups(panel, canvas);
            BuildSpareParts(panel, canvas);
            panel.TouchLockPanel = Ui.Backdrop("TouchLockPanel", canvas, false).gameObject;

            values.PriceBalanceValues = prices;
            values.lastClearTutorialStageNumberSaver = Inspector.IntSaver("LastClearTutorialStage");
            values.lastClearStageNumberSaver = Inspector.IntSaver("LastClearStage");
            values.MoenySaver = Inspector.IntSaver("Money");
            values.NoAdsSaver = Inspector.BoolSaver("NoAds", false);
            values.GetBonusJam = Inspector.BoolSaver("GetBonusJam", false);
            values.SeeRateUsSaver = Inspector.BoolSaver("SeeRateUs", false);
            values.GemValues = new int[4];
            values.GrapicValue = Inspector.IntSaver("Graphic", 1);
            values.easeType = Ease.InQuart;
        }

        static void BuildSound(Transform root)
        {
            GameObject go = Child("SoundManager", root);
            SoundManager sound = go.AddComponent<SoundManager>();
            sound.bgmOnOffSaver = Inspector.BoolSaver("BGM", true);
            sound.effectOnOffSaver = Inspector.BoolSaver("Effect", true);
            sound.EffectAudioSource = Child("EffectAudioSource", go.transform).AddComponent<AudioSource>();
            sound.BGMAudioSource = Child("BGMAudioSource", go.transform).AddComponent<AudioSource>();
            foreach (FieldInfo f in typeof(SoundManager).GetFields())
            {
                if (f.FieldType == typeof(OneShotSound))
                {
                    ((OneShotSound)f.GetValue(sound)).clip = new AudioClip { name = f.Name };
                }
            }
        }

        public static ParticlePoolManager ParticlePool(string name, Transform pools, Transform prefabs, float duration)
        {
            ParticlePoolManager pool = Child(name + "Pool", pools).AddComponent<ParticlePoolManager>();
            GameObject prefab = Child(name, prefabs);
            ParticleSystem system = prefab.AddComponent<ParticleSystem>();
            system.duration = duration;
            ParticleObject particle = prefab.AddComponent<ParticleObject>();
            particle.myParticle = system;
            particle.myPoolManager = pool;
            pool.poolObject = particle;
            return pool;
        }

        static void BuildParticles(Transform root, Transform prefabs, Transform pools, RectTransform canvas, RectTransform bottomLeft)
        {
            CommonParticleManager particles = Child("CommonParticleManager", root).AddComponent<CommonParticleManager>();
            particles.YellowBoomEffect = ParticlePool("YellowBoomEffect", pools, prefabs, 1f);
            particles.BlueStunEffect = ParticlePool("BlueStunEffect", pools, prefabs, 1f);
            particles.PoisonEffect = ParticlePool("PoisonEffect", pools, prefabs, 1f);
            particles.BuffEffects = new[]
            {
                ParticlePool("BuffEffect0", pools, prefabs, 1f), ParticlePool("BuffEffect1", pools, prefabs, 1f), ParticlePool("BuffEffect2", pools, prefabs, 1f)
            };
            particles.NexusBoomEffect = ParticlePool("NexusBoomEffect", pools, prefabs, 2f);

            DamageFontPoolManager fonts = Ui.Rect("DamageFonts", bottomLeft, 0, 0, 0, 0).gameObject.AddComponent<DamageFontPoolManager>();
            fonts.myTrf = (RectTransform)fonts.transform;
            Text text = Ui.Text("DamageFont", prefabs);
            DamageFont font = text.gameObject.AddComponent<DamageFont>();
            font.myCanvas = canvas;
            font.myPoolManager = fonts;
            font.myTrf = (RectTransform)text.transform;
            font.myObj = text.gameObject;
            font.myText = text;
            fonts.poolObject = font;
            particles.damageFontPoolManager = fonts;
        }

        static HPBar HpBar(string name, RectTransform canvas, RectTransform bottomLeft)
        {
            RectTransform t = Ui.Rect(name, bottomLeft, 0, 0, 160, 24);
            HPBar bar = t.gameObject.AddComponent<HPBar>();
            bar.myCanvas = canvas;
            bar.myTrf = t;
            bar.HPbarImg = Ui.Image("Fill", t, 0, 0, 160, 24);
            t.gameObject.SetActive(false);
            return bar;
        }

        static FiledObjectManager BuildField(Transform root, UnitPowerInformations power, UpgradeLevelInformation prices, RectTransform canvas, RectTransform bottomLeft)
        {
            GameObject go = Child("FiledObjectManager", root);
            FiledObjectManager field = go.AddComponent<FiledObjectManager>();
            field.myPriceBalanceInfo = prices;
            field.NexusLevel = Inspector.IntSaver("NexusLevel");
            field.playerNexusHpBar = HpBar("PlayerHpBar", canvas, bottomLeft);
            field.enemyNexusHpBar = HpBar("EnemyHpBar", canvas, bottomLeft);

            // The spawn area lies flat with its near edge at z -90; each area level adds 8 in z.
            GameObject area = Child("GenArea", go.transform);
            area.layer = 10;
            area.transform.position = new Vector3(0, 0.2f, -90);
            area.transform.rotation = Quaternion.Euler(90, 0, 0);
            area.transform.localScale = new Vector3(8, 8, 8);
            BoxCollider box = area.AddComponent<BoxCollider>();
            box.size = new Vector3(9, 6, 0.05f);
            box.center = new Vector3(0, 3, 0);
            SpriteRenderer sprite = area.AddComponent<SpriteRenderer>();
            sprite.size = new Vector2(9, 6);
            sprite.color = new Color(1, 1, 1, 0);
            GenArea genArea = area.AddComponent<GenArea>();
            genArea.myObj = Child("AreaHighlight", area.transform, false);
            field.myGenArea = genArea;

            List<AINexus> nexuses = new List<AINexus>();
            for (int i = 0; i < 5; i++)
            {
                nexuses.Add(Nexus("PlayerNexus" + (i + 1), go.transform, i, true));
            }
            field.levelNexuses = nexuses.ToArray();
            return field;
        }

        /// <summary>
        /// A base of the given level; its death ends the stage through NexusDestroy.
        /// </summary>
        public static AINexus Nexus(string name, Transform parent, int level, bool player)
        {
            GameObject go = Child(name, parent, !player);
            go.transform.position = new Vector3(0, 0, player ? -80 : 80);
            Transform core = Child("Core", go.transform).transform;
            core.localPosition = new Vector3(0, 3, 0);
            AINexus nexus = go.AddComponent<AINexus>();
            DestroyableUnit unit = go.AddComponent<DestroyableUnit>();
            nexus.myMesh = go.AddComponent<MeshFilter>();
            nexus.myNavObstacle = go.AddComponent<NavMeshObstacle>();
            nexus.myNavObstacle.size = new Vector3(8 + level, 6, 8 + level);
            nexus.isPlayerNexus = player;
            nexus.myDestoryableUnit = unit;
            nexus.NexusSprite = Ui.Sprite("Castle" + (level + 1));
            nexus.enemyMesh = new Mesh { name = "EnemyNexus" + (level + 1) };
            nexus.myMesh.mesh = new Mesh { name = name };
            unit.myAiUnit = nexus;
            unit.myTrf = go.transform;
            unit.waistTrf = core;
            unit.attackedableRadius = 6 + level;
            unit.GetMagicDamageRate = 1f + 0.25f * level;
            unit.DeathAnimation.AddListener(nexus.NexusDestroy);
            return nexus;
        }

        static void BuildController(GameControllUIPanel panel, RectTransform canvas, Prefabs cards, Transform prefabs)
        {
            GameObject controller = Ui.Panel("ControllerPanel", canvas, false);
            panel.ControllerPanel = controller;

            RectTransform cardPrefab = Ui.Rect("Card", prefabs, 0, 0, 200, 280);
            Image cardImage = cardPrefab.gameObject.AddComponent<Image>();
            UnitCard card = cardPrefab.gameObject.AddComponent<UnitCard>();
            card.myImage = cardImage;
            card.myTrf = cardPrefab;
            card.myText = Ui.Text("Level", cardPrefab);

            string[] names = { "Unit", "Build", "Skill" };
            panel.unitCardSlots = new UnitCardSlot[3];
            for (int i = 0; i < 3; i++)
            {
                RectTransform slotTrf = Ui.Rect(names[i] + "Slot", controller.transform, -460, -380 - i * 290, 1000, 280);
                UnitCardSlot slot = slotTrf.gameObject.AddComponent<UnitCardSlot>();
                slot.myCategory = (CardCategory)i;
                slot.isSkillSlot = i == 2;
                slot.CardSlotTrf = Ui.Rect("Cards", slotTrf, 0, 0, 0, 0);
                slot.OverCardText = Ui.Text("OverCard", slotTrf, "", 1000, 0);
                slot.CoolTimeImage = Ui.Image("CoolTime", slotTrf, -160, 0, 120, 120);
                slot.CoolTimeText = Ui.Text("CoolTimeText", slotTrf, "", -160, 0);
                slot.Tween_Speed = 2048;
                slot.poolObject = card;
                slot.CoolTimeLevelValueSaver = Inspector.IntSaver(names[i] + "CoolTimeLevel");
                slot.DB_DropCardDatas = cards.CardData((CardCategory)i);
                panel.unitCardSlots[i] = slot;
            }

            RectTransform stars = Ui.Rect("RateStarBar", controller.transform, 0, 980, 600, 120);
            panel.RateStars = new Image[3];
            panel.RateStarsBackGround = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                panel.RateStarsBackGround[i] = Ui.Image("RateStarBack" + i, stars, -160 + i * 160, 0, 120, 120);
                panel.RateStars[i] = Ui.Image("RateStar" + i, stars, -160 + i * 160, 0, 120, 120);
            }
        }

        static void BuildHud(GameControllUIPanel panel, ValueManager values, RectTransform canvas)
        {
            RectTransform left = Ui.Rect("LeftCuttonAnchor", canvas, -310.5f, 0, 0, 0);
            panel.LeftCutton = (RectTransform)Ui.Image("LeftCutton", left, 0, 0, 621, 2208).transform;
            panel.BT = Ui.Image("BT", panel.LeftCutton, 0, 0, 400, 400).gameObject;
            RectTransform right = Ui.Rect("RightCuttonAnchor", canvas, 310.5f, 0, 0, 0);
            panel.RightCutton = (RectTransform)Ui.Image("RightCutton", right, 0, 0, 621, 2208).transform;
            panel.TS = Ui.Image("TS", panel.RightCutton, 0, 0, 400, 400).gameObject;

            RectTransform topLeft = Ui.Rect("TopLeft", canvas, -621, 1104, 0, 0);
            Button setting = Ui.Button("Setting", topLeft, panel.SettingPanelOnOff, 92, -78, 120, 120);
            panel.SettingButton = (RectTransform)setting.transform;
            panel.SettingTrf = panel.SettingButton;

            RectTransform topRight = Ui.Rect("TopRight", canvas, 621, 1104, 0, 0);
            panel.CoinTrf = (RectTransform)Ui.Image("CoinBar", topRight, -240, -78, 400, 100).transform;
            values.MoneyText = Ui.Text("MoneyText", panel.CoinTrf, "0", 40, 0);
            values.BoltIconTrf = (RectTransform)Ui.Image("CoinIcon", panel.CoinTrf, -150, 0, 80, 80).transform;
            values.Bolts = new RectTransform[8];
            for (int i = 0; i < values.Bolts.Length; i++)
            {
                values.Bolts[i] = (RectTransform)Ui.Image("Bolt" + i, canvas, 0, 0, 80, 80).transform;
                values.Bolts[i].gameObject.SetActive(false);
            }
        }

        static SettingPanel BuildSetting(RectTransform canvas, StageEndPanel endPanel)
        {
            Image backdrop = Ui.Backdrop("SettingPanel", canvas);
            SettingPanel setting = backdrop.gameObject.AddComponent<SettingPanel>();
            setting.myStageEndPanel = endPanel;
            setting.EffectOnImage = Ui.Sprite("EffectOn");
            setting.EffectOffImage = Ui.Sprite("EffectOff");
            setting.BGMOnImage = Ui.Sprite("BGMOn");
            setting.BGMOffImage = Ui.Sprite("BGMOff");

            GameObject title = Ui.Panel("TitleSettingPanel", backdrop.transform, true, 0, 300, 900, 600);
            setting.TitleSettingPanel = title;
            setting.TitleBGMButton = Ui.Button("BGM", title.transform, setting.Btn_BGMReact, -200, 100).GetComponent<Image>();
            setting.TitleEffectButton = Ui.Button("Effect", title.transform, setting.Btn_EffectReact, 200, 100).GetComponent<Image>();

            GameObject inGame = Ui.Panel("InGameSettingPanel", backdrop.transform, false, 0, 300, 900, 600);
            setting.InGameSettingPanel = inGame;
            setting.StageText = Ui.Text("StageText", inGame.transform, "", 0, 250);
            setting.InGameBGMButton = Ui.Button("BGM", inGame.transform, setting.Btn_BGMReact, -200, 100).GetComponent<Image>();
            setting.InGameEffectButton = Ui.Button("Effect", inGame.transform, setting.Btn_EffectReact, 200, 100).GetComponent<Image>();
            Ui.Button("SettingHome", inGame.transform, setting.Btn_ComeBackHome, 0, -150);

            setting.GraphicPanel = Ui.Rect("GraphicPanel", backdrop.transform, 0, -330, 900, 200);
            setting.CheckButtons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int level = i;
                Button graphic = Ui.Button("Graphic" + i, setting.GraphicPanel, () => setting.SettingGraphic(level), -300 + i * 300, 0);
                setting.CheckButtons[i] = Ui.Image("Check", graphic.transform, 0, 0, 60, 60).gameObject;
            }
            Ui.Button("SettingClose", backdrop.transform, setting.SettingPanelOff, 380, 800, 120, 120);
            backdrop.gameObject.SetActive(false);
            return setting;
        }

        static TutorialPanel BuildTutorial(RectTransform canvas, RectTransform bottomLeft)
        {
            TutorialPanel tutorial = Ui.Panel("Tutorial", canvas, true, 0, 0, 0, 0).AddComponent<TutorialPanel>();
            tutorial.myCanvas = canvas;
            tutorial.DragIconImg = Ui.Image("DragIcon", bottomLeft, 0, 0, 200, 280);
            tutorial.DragIconTrf = (RectTransform)tutorial.DragIconImg.transform;
            tutorial.DragIconImg.gameObject.SetActive(false);
            tutorial.ExplainPanel = Ui.Backdrop("ExplainPanel", tutorial.transform, false);
            tutorial.ExplainFrame = Ui.Image("ExplainFrame", tutorial.ExplainPanel.transform, 0, 0, 1000, 1200);
            tutorial.ExplainPanelCloseButton = Ui.Button("ExplainClose", tutorial.ExplainPanel.transform, tutorial.ExplainPanelOff, 0, -700).GetComponent<Image>();
            return tutorial;
        }

        static void BuildPopups(GameControllUIPanel panel, RectTransform canvas)
        {
            GameObject noAds = Ui.Panel("NoAdsPopUp", canvas, true, 0, 0, 800, 300);
            NoAdsPopUp popup = noAds.AddComponent<NoAdsPopUp>();
            popup.frame = Ui.Image("Frame", noAds.transform, 0, 0, 800, 300);
            popup.text = Ui.Text("Text", noAds.transform, "Ads removed");
            noAds.SetActive(false);
            panel.noAdsPopUp = popup;

            Image backdrop = Ui.Backdrop("RateUsPanel", canvas);
            backdrop.color = new Color(0, 0, 0, 0);
            panel.RateUsPanel = backdrop.gameObject;
            panel.RateUsPanelImage = backdrop;
            panel.RateUsFrame = (RectTransform)Ui.Image("RateUsFrame", backdrop.transform, 0, 0, 900, 900).transform;
            Ui.Rect("RateUsStars", panel.RateUsFrame, 0, 200, 600, 120).gameObject.AddComponent<RateUsPanel>();
            Ui.Button("RateUsStar", panel.RateUsFrame, panel.Btn_StarButton, 0, -150);
            Ui.Button("RateUsClose", panel.RateUsFrame, panel.RateUsCloseTween, 380, 380, 100, 100);
            backdrop.gameObject.SetActive(false);
        }

        /// <summary>
        /// HUD parts no script calls: the unit slot's roll button with its dice, the loading page and
        /// the debug panel that switches scenes and unit card levels.
        /// </summary>
        static void BuildSpareParts(GameControllUIPanel panel, RectTransform canvas)
        {
            string[] colors = { "Red", "Yellow", "Blue", "Green" };
            Image roll = Ui.Image("MakeUnit", panel.unitCardSlots[0].transform, -160, 0, 120, 120, true);
            roll.gameObject.AddComponent<MakeUnitButton>().myImage = roll;
            Image dice = Ui.Image("Dice", roll.transform, 0, 0, 80, 80);
            RuntimeAnimatorController rolls = Prefabs.Controller(Prefabs.State("Idle", 1f, true, null, null));
            foreach (string color in colors)
            {
                rolls.states.Add(Prefabs.State(color, 0.5f, false, color, null));
            }
            dice.gameObject.AddComponent<Animator>().runtimeAnimatorController = rolls;
            dice.gameObject.AddComponent<DiceAnimation>().AnimationNames = colors;

            GameObject page = Ui.Backdrop("LoadingPage", canvas, false).gameObject;
            LoadingBar loading = page.AddComponent<LoadingBar>();
            loading.myGameObject = page;
            loading.LoadingBarImage = Ui.Image("LoadingBarFill", page.transform, 0, -800, 900, 40);

            GameObject debug = Ui.Backdrop("UnitManagePanel", canvas, false).gameObject;
            UnitManagePanel manage = debug.AddComponent<UnitManagePanel>();
            manage.myObject = panel.CoinTrf.gameObject;
            manage.myObject2 = panel.SettingButton.gameObject;
            manage.texts = new Text[4];
            for (int c = 0; c < 4; c++)
            {
                manage.texts[c] = Ui.Text("Unit" + colors[c] + "Level", debug.transform, "Level.1", -375 + c * 250, 0);
            }
        }
    }
}
