/*
 * Builds a stage or tutorial scene: camera, ground, the enemy nexus with its waves, and a
 * StageManager holding that nexus. After that, the scene number picks the extras. Tutorials get
 * their script; other stages get makers, a generator or a pattern generator, chosen by number
 * modulo 4. Every multiple of 5, tutorials included, also gets a random spawner.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A stage scene: camera, ground, StageManager with the enemy nexus and its waves, and the extra
    /// spawners some stages hold. Tutorial scenes hold their Tutorial01-03 script instead of waves.
    /// </summary>
    public static class StageScene
    {
        static PoolManagerAndFloat Wave(ColorEnum color, int size, float genTime)
        {
            // Every wave spawns units, never buildings or circles.
            return new PoolManagerAndFloat { category = CardCategory.Unit, GenColor = color, GenSize = (SizeEnum)size, genTime = genTime };
        }

        /// <summary>
        /// Later stages send more, bigger and faster waves; green joins from stage 5.
        /// </summary>
        public static PoolManagerAndFloat[] Waves(int stage)
        {
            // Stage 12 gives 4 + 12/5 = 6 waves.
            int count = 4 + stage / 5;
            PoolManagerAndFloat[] waves = new PoolManagerAndFloat[count];
            for (int i = 0; i < count; i++)
            {
                // Colours cycle through the first three ColorEnum values, offset by the stage.
                // From stage 5, every fifth slot (i = 4, 9 and so on) is Green.
                ColorEnum color = stage >= 5 && i % 5 == 4 ? ColorEnum.Green : (ColorEnum)((stage + i) % 3);
                // From stage 30, slots 0, 3, 6 and so on are big. Otherwise, from stage 12, even
                // slots are middle. All others are small.
                int size = stage >= 30 && i % 3 == 0 ? 2 : (stage >= 12 && i % 2 == 0 ? 1 : 0);
                // The gap shrinks by 0.1 per stage but never drops below 3: stage 12 gives 6.8,
                // and stage 50 or later gives 3.
                waves[i] = Wave(color, size, Mathf.Max(3f, 8f - stage * 0.1f));
            }
            return waves;
        }

        public static void Build(int number, bool tutorial)
        {
            Scenes.MainCamera(100);
            GameObject ground = new GameObject("Ground");
            ground.layer = 13;
            ground.transform.position = new Vector3(0, -0.5f, 0);
            // A 120 by 1 by 220 box centred at y -0.5, so its top lies at y 0.
            BoxCollider box = ground.AddComponent<BoxCollider>();
            box.size = new Vector3(120, 1, 220);

            AINexus nexus = GameRoot.Nexus("EnemyNexus", null, 0, false);
            nexus.enemyGenArea = new GenRectangleInfo { PivotX = 0, PivotZ = -14, genWidth = 40, genHeight = 8 };
            // Odd-numbered scenes spawn their waves at random.
            nexus.isRandomGen = number % 2 == 1;
            // Tutorials always send one small Blue and one small Red wave, 8 apart.
            nexus.myGenInfos = tutorial ? new[] { Wave(ColorEnum.Blue, 0, 8), Wave(ColorEnum.Red, 0, 8) } : Waves(number);
            StageManager manager = new GameObject("StageManager").AddComponent<StageManager>();
            manager.EnemyNexus = nexus;

            if (tutorial)
            {
                BuildTutorial(number, nexus);
            }
            else if (number % 4 == 2)
            {
                Maker(new Vector3(-20, 0, 40), ColorEnum.Red, number);
                Maker(new Vector3(20, 0, 40), ColorEnum.Green, number);
            }
            else if (number % 4 == 3)
            {
                Generator("Generator", new Vector3(30, 0, 60), number).myDestroyableUnit.FullHP = 880;
            }
            else if (number % 4 == 0)
            {
                // Building already added the DestroyableUnit that is fetched and linked here.
                AIPartternGen pattern = Building("PatternGenerator", new Vector3(-30, 0, 60)).AddComponent<AIPartternGen>();
                pattern.myDestroyableUnit = pattern.GetComponent<DestroyableUnit>();
                pattern.myDestroyableUnit.FullHP = 880;
                pattern.myDestroyableUnit.myAiUnit = pattern;
                pattern.myDestroyableUnit.DeathAnimation.AddListener(pattern.StopCor);
                pattern.myDestroyableUnit.DeathAnimation.AddListener(pattern.myDestroyableUnit.instantPush);
                pattern.myGenInfos = new[] { Wave(ColorEnum.Red, 0, 6), Wave(ColorEnum.Blue, 0, 6), Wave(ColorEnum.Yellow, 0, 6) };
                // Loops only on multiples of 8: stage 8 or 16 does, while stage 4 or 12 does not.
                pattern.isLoop = number % 8 == 0;
            }
            if (number % 5 == 0)
            {
                RandomSpawner(10, new Vector3(-30, 0, 30), new Vector3(30, 0, 50));
            }
        }

        /// <summary>
        /// The waist is the root itself and the hit radius is 3. FullHP is not set here, so callers
        /// set it where they need to.
        /// </summary>
        static GameObject Building(string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            DestroyableUnit unit = go.AddComponent<DestroyableUnit>();
            unit.myTrf = go.transform;
            unit.waistTrf = go.transform;
            unit.attackedableRadius = 3;
            return go;
        }

        /// <summary>
        /// The first wave's colour follows the number modulo 3, and the second is always Blue. Both
        /// Tutorial03 generators therefore send the same pair.
        /// </summary>
        public static AIGeneratorBuild Generator(string name, Vector3 position, int number)
        {
            AIGeneratorBuild generator = Building(name, position).AddComponent<AIGeneratorBuild>();
            generator.myDestroyableUnit = generator.GetComponent<DestroyableUnit>();
            generator.myDestroyableUnit.myAiUnit = generator;
            generator.myDestroyableUnit.DeathAnimation.AddListener(generator.StopCor);
            generator.myDestroyableUnit.DeathAnimation.AddListener(generator.myDestroyableUnit.instantPush);
            generator.myGenInfos = new[] { Wave((ColorEnum)(number % 3), 0, 7), Wave(ColorEnum.Blue, 0, 9) };
            return generator;
        }

        static void Maker(Vector3 position, ColorEnum color, int number)
        {
            GameObject go = new GameObject("Maker" + color);
            go.transform.position = position;
            AIMaker maker = go.AddComponent<AIMaker>();
            maker.GenColor = color;
            maker.GenSize = SizeEnum.small;
            // Maker level is the number divided by ten, so stage 26 gives level 2.
            maker.Level = number / 10;
        }

        /// <summary>
        /// Foes at random spots between min and max, one every genGap seconds.
        /// </summary>
        static void RandomSpawner(float genGap, Vector3 min, Vector3 max)
        {
            GameObject go = new GameObject("RandomGenerator");
            RandomGenerator random = go.AddComponent<RandomGenerator>();
            // Min and max are the world positions of two children.
            random.MinV2 = GameRoot.Child("Min", go.transform).transform;
            random.MinV2.position = min;
            random.MaxV2 = GameRoot.Child("Max", go.transform).transform;
            random.MaxV2.position = max;
            random.GenGap = genGap;
            // Needs the GameControllUIPanel instance and its first unit slot to exist already. The
            // enemies come from the Red and Blue cards at index 0.
            DropCardColors units = GameControllUIPanel.GetInstance.unitCardSlots[0].DB_DropCardDatas;
            random.enemyCardInfos = new[] { units.GetCardByIndexNumber((int)ColorEnum.Red, 0).TargetPoolManager, units.GetCardByIndexNumber((int)ColorEnum.Blue, 0).TargetPoolManager };
        }

        static void BuildTutorial(int number, AINexus nexus)
        {
            GameObject go = new GameObject("Tutorial");
            // Number 1 and 2 get their own scripts; any other number gets Tutorial03 with two
            // generators.
            if (number == 1)
            {
                go.AddComponent<Tutorial01>().enemyNexus = nexus;
            }
            else if (number == 2)
            {
                go.AddComponent<Tutorial02>().enemyNexus = nexus;
                // Tutorial02 needs its red unit to fall to the next foe before it wears the enemy
                // nexus down, and later one foe at a time: foes come in front of the enemy nexus,
                // one every 25 s, slowly enough for a player to read and drag in between.
                RandomSpawner(25, new Vector3(-15, 0, 50), new Vector3(15, 0, 70));
            }
            else
            {
                Tutorial03 script = go.AddComponent<Tutorial03>();
                script.enemyNexus = nexus;
                script.enemyGenerLeft = Generator("GeneratorLeft", new Vector3(-30, 0, 60), number);
                script.enemyGenerRight = Generator("GeneratorRight", new Vector3(30, 0, 60), number);
            }
        }
    }
}
