/*
 * Builds the pooled prototypes behind every card and the card UI that spawns them. The constructor
 * first makes the pools that many prototypes share: hit, boom and magic effects, single-damage
 * missiles, splash shells and fireballs. It also makes the two animator controllers, using the
 * State, Event and Controller helpers. CardData then walks four colours and three sizes. For each
 * one, Card makes a UnitPoolManager and a prototype under holder, gives the prototype a unit,
 * building or circle behaviour, and adds a UnitCard that points at that pool. HP and power come
 * from the power table's colour entry times its size multiplier.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The card data and the prefabs behind it: for each category, colour and size a UnitCard with
    /// its UnitPoolManager, whose prefab is a unit, a building or a magic circle. Prefabs lie under an
    /// inactive holder, so only their copies wake. Values read before SetLevel (HP, a unit's power,
    /// the yellow circle's buff) hold their level-0 numbers, as the prefabs' inspector does.
    /// </summary>
    public class Prefabs
    {
        /// <summary>
        /// Indexed by size 0 to 2; Card joins colour, category and one of these, so a small red
        /// unit card's prototype is named "RedUnit-small".
        /// </summary>
        static readonly string[] sizeNames = { "small", "middle", "big" };

        /// <summary>
        /// Parent of every prototype and card UI object that this class creates; pool managers go
        /// under pools instead.
        /// </summary>
        readonly Transform holder;
        readonly Transform pools;
        /// <summary>
        /// Balance table: SizeMultiplePowers is indexed by size, and the Unit, Build and Magic
        /// balance arrays by (int)color.
        /// </summary>
        readonly UnitPowerInformations power;
        /// <summary>
        /// The three effect pools are shared by every prototype that receives them: hit goes to
        /// single-hit projectiles and the blue circle, boom to splash hits and deaths, and magic to
        /// green units and the green circle.
        /// </summary>
        readonly ParticlePoolManager hit;
        readonly ParticlePoolManager boom;
        readonly ParticlePoolManager magic;
        /// <summary>
        /// Missiles serve every unit's range attack, shells every cannon muzzle, and fireBalls
        /// every red circle.
        /// </summary>
        readonly ProjectTilePoolManager missiles;
        readonly ProjectTilePoolManager shells;
        readonly FireBallPoolManager fireBalls;
        /// <summary>
        /// Each controller is built once and shared by every unit, or by every tree, that is
        /// created later.
        /// </summary>
        readonly RuntimeAnimatorController unitController;
        readonly RuntimeAnimatorController treeController;

        public Prefabs(Transform holder, Transform pools, UnitPowerInformations power)
        {
            this.holder = holder;
            this.pools = pools;
            this.power = power;
            // The effect pools must exist before ProjectilePool runs, because each projectile
            // prototype copies boom and hit when it is made.
            hit = GameRoot.ParticlePool("HitEffect", pools, holder, 0.5f);
            boom = GameRoot.ParticlePool("BoomEffect", pools, holder, 1f);
            magic = GameRoot.ParticlePool("MagicEffect", pools, holder, 1f);
            missiles = ProjectilePool("Missile", DamageType.Single);
            shells = ProjectilePool("Shell", DamageType.Splash);
            fireBalls = GameRoot.Child("FireBallPool", pools).AddComponent<FireBallPoolManager>();
            // The fireball prototype and its pool reference each other, so a fireball can be
            // returned to the pool it came from.
            FireBall fireBall = GameRoot.Child("FireBall", holder).AddComponent<FireBall>();
            fireBall.myFireBallPoolManager = fireBalls;
            fireBalls.poolObject = fireBall;
            // Entry plays once and moves to Idle. The one-second Attack clip fires AttackTarget at
            // 0.3, AttackTarget2 at 0.6 and DoAttackWait at 0.95. Dead fires AfterDestroy at 1,
            // the end of its clip.
            unitController = Controller(
                State("Entry", 1f, false, null, "Idle"),
                State("Idle", 1f, true, "DoIdle", null),
                State("Walking", 1f, true, "DoWalk", null),
                State("Attack", 1f, true, "DoAttack", null, Event(0.3f, "AttackTarget"), Event(0.6f, "AttackTarget2"), Event(0.95f, "DoAttackWait")),
                State("Dance", 1f, true, "DoDance", null),
                State("Dead", 1f, false, "DoDead", null, Event(1f, "AfterDestroy")));
            // Tree attacks last 1.5 and fire AttackNearObjects once, halfway through at 0.75.
            treeController = Controller(
                State("Idle", 1f, true, "DoIdle", null),
                State("Attack", 1.5f, true, "DoAttack", null, Event(0.75f, "AttackNearObjects")));
        }

        public static AnimationEvent Event(float time, string function)
        {
            // Only the time and the function name are set; the event carries no parameter.
            return new AnimationEvent { time = time, functionName = function };
        }

        public static AnimatorState State(string name, float length, bool loop, string trigger, string next, params AnimationEvent[] events)
        {
            // A null trigger becomes an empty trigger list, which is how Entry is left without
            // one; a null next means the state has no follow-on state.
            return new AnimatorState { name = name, length = length, loop = loop, next = next, triggers = trigger == null ? new string[0] : new[] { trigger }, events = events };
        }

        public static RuntimeAnimatorController Controller(params AnimatorState[] states)
        {
            // Each call makes a new controller whose states keep the order in which they were
            // passed.
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.states.AddRange(states);
            return controller;
        }

        /// <summary>
        /// Makes the pool under pools and the prototype under holder, each linked to the other. For
        /// "Missile" these are MissilePool and Missile. Both the splash and the single-hit info are
        /// filled whatever the type, and myDamageType picks which one applies; the splash area is
        /// always 4.
        /// </summary>
        ProjectTilePoolManager ProjectilePool(string name, DamageType type)
        {
            ProjectTilePoolManager pool = GameRoot.Child(name + "Pool", pools).AddComponent<ProjectTilePoolManager>();
            GameObject go = GameRoot.Child(name, holder);
            Projecttile projectile = go.AddComponent<Projecttile>();
            projectile.myPoolManager = pool;
            projectile.myTrf = go.transform;
            projectile.myObj = go;
            projectile.originScale = Vector3.one;
            projectile.myDamageType = type;
            projectile.splashAttackInfo.Area = 4;
            projectile.splashAttackInfo.myParticlePool = boom;
            projectile.singleAttackInfo.myParticlePool = hit;
            pool.ObstacleObject = projectile;
            return pool;
        }

        public DropCardColors CardData(CardCategory category)
        {
            // Save keys come from the category, so Unit gives "UnitEquip" here and "UnitLevel"
            // below. All four colours share that one level key name.
            DropCardColors data = Inspector.Set(new DropCardColors(), "SaveKeyName", category + "Equip");
            data.equipCardNumbers = new[] { 0, 1, 2 };
            data.tmpArray = new int[0];
            // Every call builds a new set of twelve pools, prototypes and cards: four colours with
            // three sizes each.
            data.colorContentsInfos = new ColorContentsInfo[4];
            for (int c = 0; c < 4; c++)
            {
                // The loop index doubles as the ColorEnum value, and Card later stores it again as
                // unitSlotColorNumber.
                ColorEnum color = (ColorEnum)c;
                ColorContentsInfo info = Inspector.Set(new ColorContentsInfo(), "SaveLevelKeyName", category + "Level");
                info.myColorEnum = color;
                // Keys look like "UnitRedUsable". The default passed to BoolSaver is false only
                // for Green.
                info.isUsable = Inspector.BoolSaver(category.ToString() + color + "Usable", color != ColorEnum.Green);
                info.SameColorCardSizeArray = new UnitCard[3];
                for (int s = 0; s < 3; s++)
                {
                    // A card's position in this array is its size.
                    info.SameColorCardSizeArray[s] = Card(category, color, s);
                }
                data.colorContentsInfos[c] = info;
            }
            return data;
        }

        UnitCard Card(CardCategory category, ColorEnum color, int size)
        {
            // Enum names are joined as they are, so Build, Yellow and size 2 give
            // "YellowBuild-big".
            string name = color + category.ToString() + "-" + sizeNames[size];
            UnitPoolManager pool = GameRoot.Child(name + "Pool", pools).AddComponent<UnitPoolManager>();
            pool.GhostObject = GameRoot.Child("Ghost", pool.transform, false);
            GameObject go = GameRoot.Child(name, holder);
            UnitInfo info = go.AddComponent<UnitInfo>();
            info.myPoolManager = pool;
            info.myTrf = go.transform;
            info.myObj = go;
            pool.poolObject = info;
            // Any category other than Unit or Build falls to the last branch and gets a magic
            // circle.
            if (category == CardCategory.Unit)
            {
                info.myAIUnit = Unit(go, info, color, size);
            }
            else if (category == CardCategory.Build)
            {
                info.myAIUnit = Building(go, info, color, size);
            }
            else
            {
                info.myAIUnit = Circle(go, info, color, size);
            }

            // The card is a 200 by 280 rect under holder, with the sprite "Card" plus the
            // prototype name.
            RectTransform t = Ui.Rect("Card" + name, holder, 0, 0, 200, 280);
            Image image = t.gameObject.AddComponent<Image>();
            image.sprite = Ui.Sprite("Card" + name);
            UnitCard card = t.gameObject.AddComponent<UnitCard>();
            card.myImage = image;
            card.myTrf = t;
            card.myCardCategory = category;
            card.unitSizeLevel = size;
            card.unitSlotColorNumber = (int)color;
            // Each drop spawns one copy, at zero offset from the drop point.
            card.unitAmount = 1;
            card.genPositions = new[] { Vector3.zero };
            card.TargetPoolManager = pool;
            return card;
        }

        /// <summary>
        /// Makes a named child and places it in the parent's local space.
        /// </summary>
        static Transform Point(string name, Transform parent, Vector3 local)
        {
            Transform t = GameRoot.Child(name, parent).transform;
            t.localPosition = local;
            return t;
        }

        /// <summary>
        /// Looks up the multiplier for size 0 to 2; a level-one HP of 100 with a multiplier of 2
        /// becomes 200.
        /// </summary>
        float Size(int size)
        {
            return power.SizeMultiplePowers[size].multiplePower;
        }

        /// <summary>
        /// The waist point sits one unit above the root. level1HP and FullHP both start at the hp
        /// passed in.
        /// </summary>
        static DestroyableUnit Destroyable(GameObject go, UnitInfo info, AIObject ai, float radius, float hp)
        {
            DestroyableUnit unit = go.AddComponent<DestroyableUnit>();
            unit.myUnitInfo = info;
            unit.myAiUnit = ai;
            unit.myTrf = go.transform;
            unit.waistTrf = Point("Waist", go.transform, new Vector3(0, 1, 0));
            unit.attackedableRadius = radius;
            unit.level1HP = hp;
            unit.FullHP = hp;
            return unit;
        }

        /// <summary>
        /// Links the detector to its AI and sets how far it looks for targets.
        /// </summary>
        static Detector Detector(GameObject go, AIObject ai, float seekArea)
        {
            Detector detector = go.AddComponent<Detector>();
            detector.myAiUnit = ai;
            detector.myTrf = go.transform;
            detector.SeekArea = seekArea;
            return detector;
        }

        /// <summary>
        /// The animator sits on a model child, so its clip events reach AnimationFunctions, which
        /// relays them to the unit's components. Red hits an area, Blue one target, Yellow shoots (a head missile while small or middle,
        /// a straight missile when big) and Green blows itself up with poison.
        /// </summary>
        AIObject Unit(GameObject go, UnitInfo info, ColorEnum color, int size)
        {
            // The head sits 2 up and 0.5 forward, and serves as both missile start points.
            Transform head = Point("Head", go.transform, new Vector3(0, 2, 0.5f));
            AIUnit ai = go.AddComponent<AIUnit>();
            Attacker attacker = go.AddComponent<Attacker>();
            AiUnitStatus status = power.UnitPowerBalance[(int)color];
            // The hit radius is 1, 1.5 or 2 by size, and HP is the colour's Level1Hp times the
            // size multiplier.
            DestroyableUnit unit = Destroyable(go, info, ai, 1f + 0.5f * size, status.Level1Hp * Size(size));
            GameObject model = GameRoot.Child("Model", go.transform);
            Animator animator = model.AddComponent<Animator>();
            animator.runtimeAnimatorController = unitController;
            AnimationFunctions functions = model.AddComponent<AnimationFunctions>();
            ai.myColor = color;
            ai.sizeLevel = size;
            ai.myAttacker = attacker;
            ai.myAnimator = animator;
            ai.myDetector = Detector(go, ai, 25);
            ai.myTrf = go.transform;
            ai.myHeadTrf = head;
            ai.myDestroyalbeUnit = unit;
            // Player and enemy meshes are separate, and each is named after the prototype, such as
            // "PlayerRedUnit-small".
            ai.myRen = model.AddComponent<SkinnedMeshRenderer>();
            ai.playerMesh = new Mesh { name = "Player" + go.name };
            ai.enemyMesh = new Mesh { name = "Enemy" + go.name };
            ai.myNavAgent = go.AddComponent<NavMeshAgent>();
            ai.myNavMeshObstacle = go.AddComponent<NavMeshObstacle>();
            // Yellow reaches 8 at every size; other colours reach only as far as their own hit
            // radius.
            ai.AttackRadius = color == ColorEnum.Yellow ? 8f : 1f + 0.5f * size;
            attacker.myAiUnit = ai;
            attacker.level1Power = status.Level1Power * Size(size);
            attacker.Power = attacker.level1Power;
            // Splash area grows with size: 4, 5 or 6.
            attacker.splashAttackInfo.Area = 4 + size;
            // Green splashes use the magic effect; every other colour uses boom.
            attacker.splashAttackInfo.myParticlePool = color == ColorEnum.Green ? magic : boom;
            attacker.rangeAttackInfo.myProjectTilePoolManager = missiles;
            attacker.rangeAttackInfo.missileStartTrf = head;
            attacker.rangeAttackInfo.missileStartTrf2 = head;
            attacker.rangeAttackInfo.Speed = 40;
            // The death is handed back and forth by these listeners: DeathAnimation reaches the
            // AI, and the clip's afterDestroyEvent reaches the unit's AfterDestroy.
            unit.DeathAnimation.AddListener(ai.PlayDeathAnimation);
            functions.AttackWait.AddListener(ai.AttackWaitOn);
            functions.afterDestroyEvent.AddListener(unit.AfterDestroy);
            // Each colour puts exactly one listener on attackTargetEvent; attackTargetEvent2 gets
            // one only in the small and middle Yellow branch.
            if (color == ColorEnum.Red)
            {
                functions.attackTargetEvent.AddListener(attacker.SplashDamageAttack);
            }
            else if (color == ColorEnum.Blue)
            {
                functions.attackTargetEvent.AddListener(attacker.NormalAttack);
            }
            else if (color == ColorEnum.Green)
            {
                functions.attackTargetEvent.AddListener(ai.SelfDestructAttack);
            }
            else if (size < 2)
            {
                functions.attackTargetEvent.AddListener(attacker.RangeAttackHeadProvide);
                functions.attackTargetEvent2.AddListener(attacker.RangeDamageHeadAttack);
            }
            else
            {
                functions.attackTargetEvent.AddListener(attacker.RangeDamageAttack);
            }
            return ai;
        }

        /// <summary>
        /// Red is a cannon with one launcher per size step, Blue a bomb, Yellow a tower that widens
        /// the spawn area and Green a tree that hits all around it.
        /// </summary>
        AIObject Building(GameObject go, UnitInfo info, ColorEnum color, int size)
        {
            // The cannon's hit radius is 2 plus its size, and its attack radius is 16, 20 or 24.
            if (color == ColorEnum.Red)
            {
                AICannon cannon = go.AddComponent<AICannon>();
                DestroyableUnit unit = Destroyable(go, info, cannon, 2 + size, power.BuildPowerBalance[(int)color].Level1Hp * Size(size));
                cannon.sizeLevel = size;
                cannon.myTrf = go.transform;
                cannon.rotateTrf = Point("Turret", go.transform, new Vector3(0, 2, 0));
                cannon.myDestroyableUnit = unit;
                cannon.BaseRendererFilter = go.AddComponent<MeshFilter>();
                cannon.HeadRendererFilter = cannon.rotateTrf.gameObject.AddComponent<MeshFilter>();
                cannon.playerBaseMesh = new Mesh { name = "PlayerCannonBase" };
                cannon.enemyBaseMesh = new Mesh { name = "EnemyCannonBase" };
                cannon.playerHeadMesh = new Mesh { name = "PlayerCannonHead" };
                cannon.enemyHeadMesh = new Mesh { name = "EnemyCannonHead" };
                cannon.myDeathParticle = boom;
                cannon.boomParticleSize = 1 + size;
                cannon.myDetector = Detector(go, cannon, 30);
                cannon.AttackRadius = 16 + 4 * size;
                // One muzzle per size step, spread around the centre at x = i - size/2: size 2
                // gives -1, 0 and 1; size 1 gives -0.5 and 0.5.
                cannon.myRangeAttackInfo = new RangeAttackInfo[size + 1];
                for (int i = 0; i <= size; i++)
                {
                    cannon.myRangeAttackInfo[i] = new RangeAttackInfo { myProjectTilePoolManager = shells, missileStartTrf = Point("Muzzle" + i, cannon.rotateTrf, new Vector3(i - size / 2f, 0, 1.5f)), Speed = 40 };
                }
                // Listeners run in the order they are added, so SetAiStateDeath comes before
                // instantPush.
                unit.DeathAnimation.AddListener(cannon.SetAiStateDeath);
                unit.DeathAnimation.AddListener(unit.instantPush);
                return cannon;
            }
            if (color == ColorEnum.Blue)
            {
                // The blue box gets no DestroyableUnit, unlike the other building colours.
                AIBlueBox box = go.AddComponent<AIBlueBox>();
                box.sizeLevel = size;
                box.myTrf = go.transform;
                box.myUnitInfo = info;
                box.BaseRendererFilter = go.AddComponent<MeshFilter>();
                box.playerBaseMesh = new Mesh { name = "PlayerBlueBox" };
                box.enemyBaseMesh = new Mesh { name = "EnemyBlueBox" };
                box.originRen = go.AddComponent<MeshRenderer>();
                box.LightTrf = Point("Light", go.transform, Vector3.zero);
                box.lightRen = GameRoot.Child("LightRen", box.LightTrf, false);
                // Blast area 8, 10 or 12 by size.
                box.blueBoxDamageInfo.Area = 8 + 2 * size;
                box.blueBoxDamageInfo.myParticlePool = boom;
                return box;
            }
            if (color == ColorEnum.Yellow)
            {
                AIYellowBox tower = go.AddComponent<AIYellowBox>();
                // The hit radius stays 2 at every size, while addLevel runs from 1 to 3.
                DestroyableUnit unit = Destroyable(go, info, tower, 2, power.BuildPowerBalance[(int)color].Level1Hp * Size(size));
                tower.sizeLevel = size;
                tower.addLevel = size + 1;
                tower.myDestroyableUnit = unit;
                tower.myDeathParticle = boom;
                unit.DeathAnimation.AddListener(tower.AfterDestroy);
                unit.DeathAnimation.AddListener(unit.instantPush);
                return tower;
            }
            // Any colour other than Red, Blue or Yellow becomes a tree.
            AIGreenTree tree = go.AddComponent<AIGreenTree>();
            DestroyableUnit treeUnit = Destroyable(go, info, tree, 2, power.BuildPowerBalance[(int)color].Level1Hp * Size(size));
            // The tree's animator sits on the root itself, not on a model child as with units.
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = treeController;
            tree.sizeLevel = size;
            tree.myAnim = animator;
            tree.myDestroyableUnit = treeUnit;
            tree.myMeshRen = go.AddComponent<SkinnedMeshRenderer>();
            tree.playerBaseMesh = new Mesh { name = "PlayerTree" };
            tree.enemyBaseMesh = new Mesh { name = "EnemyTree" };
            tree.myDeathParticle = boom;
            // Attack area 8, 10 or 12 by size.
            tree.greenTreeAttackInfo.Area = 8 + 2 * size;
            treeUnit.DeathAnimation.AddListener(tree.SetTreeDead);
            treeUnit.DeathAnimation.AddListener(treeUnit.instantPush);
            return tree;
        }

        /// <summary>
        /// Red drops meteors, Blue stuns, Yellow raises the power of the player's units and Green
        /// poisons; each circle's area grows with its size.
        /// </summary>
        AIObject Circle(GameObject go, UnitInfo info, ColorEnum color, int size)
        {
            GameObject effect = GameRoot.Child("CircleEffect", go.transform);
            // Every circle covers 10, 13 or 16, and its effect child comes from this one call.
            float area = 10 + 3 * size;
            if (color == ColorEnum.Red)
            {
                RedMagicCircle red = go.AddComponent<RedMagicCircle>();
                red.sizeLevel = size;
                red.myUnitInfo = info;
                red.myParticle = effect;
                // Drops 2, 3 or 4 fireballs, taken from the shared fireBalls pool.
                red.attackCount = 2 + size;
                red.FireBallDamageInfos.Area = area;
                red.FireBallDamageInfos.myParticlePool = boom;
                red.myFireBallPoolManager = fireBalls;
                return red;
            }
            if (color == ColorEnum.Blue)
            {
                BlueMagicCircle blue = go.AddComponent<BlueMagicCircle>();
                blue.sizeLevel = size;
                blue.myUnitInfo = info;
                blue.myCircleParticle = effect;
                blue.BlueSkillInfo.Area = area;
                blue.BlueSkillInfo.myParticlePool = hit;
                return blue;
            }
            if (color == ColorEnum.Yellow)
            {
                YellowMagicCircle yellow = go.AddComponent<YellowMagicCircle>();
                yellow.sizeLevel = size;
                yellow.myTrf = go.transform;
                yellow.myUnitInfo = info;
                yellow.myParticle = effect;
                yellow.myBuffInfo.Area = area;
                // The buff is the Yellow magic Level1Power times the size multiplier.
                yellow.myBuffInfo.Power = power.MagicPowerBalance[(int)color].Level1Power * Size(size);
                return yellow;
            }
            GreenMagicCircle green = go.AddComponent<GreenMagicCircle>();
            green.sizeLevel = size;
            green.myUnitInfo = info;
            green.myCircleParticle = effect;
            green.greenSkillInfo.Area = area;
            green.greenSkillInfo.myParticlePool = magic;
            return green;
        }
    }
}
