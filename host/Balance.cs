using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The balance assets the scenes hold, in plain numbers. Colours are in ColorEnum order (Red,
    /// Yellow, Blue, Green) and cooldowns in card-slot order (Unit, Build, Skill).
    /// </summary>
    public static class Balance
    {
        static AiUnitStatus Status(string name, float hp, float hpGrowth, float power, float powerGrowth)
        {
            return new AiUnitStatus { name = name, Level1Hp = hp, HpGrowthRate = hpGrowth, Level1Power = power, PowerGrowthRate = powerGrowth };
        }

        static MagicStatus Magic(string name, float power, float growth)
        {
            return new MagicStatus { name = name, Level1Power = power, PowerGrowthRate = growth };
        }

        static CoolTimeStatus CoolTime(string name, float first, float reduce, int maxLevel)
        {
            return new CoolTimeStatus { name = name, Level1CoolTime = first, ReduceTime = reduce, MaxLevel = maxLevel };
        }

        static AiUnitSpeed Speed(string name, float walk, float wait)
        {
            return new AiUnitSpeed { name = name, WalkSpeed = walk, attackWaitGap = wait };
        }

        static LvUpPrice Price(float first, float growth)
        {
            return new LvUpPrice { Level1Price = first, PriceGrowthRate = growth };
        }

        public static UnitPowerInformations Power()
        {
            UnitPowerInformations p = ScriptableObject.CreateInstance<UnitPowerInformations>();
            p.name = "UnitPowerInformations";
            p.UnitPowerBalance = new List<AiUnitStatus>
            {
                Status("Red", 120, 0.1f, 30, 0.1f), Status("Yellow", 80, 0.1f, 25, 0.1f),
                Status("Blue", 200, 0.1f, 20, 0.1f), Status("Green", 60, 0.1f, 80, 0.1f)
            };
            p.BuildPowerBalance = new List<AiUnitStatus>
            {
                Status("Red", 300, 0.1f, 40, 0.1f), Status("Yellow", 400, 0.1f, 0, 0),
                Status("Blue", 0, 0, 120, 0.2f), Status("Green", 300, 0.1f, 20, 0.1f)
            };
            p.MagicPowerBalance = new List<MagicStatus>
            {
                Magic("Red", 60, 0.2f), Magic("Yellow", 1.5f, 0.05f), Magic("Blue", 2, 0.1f), Magic("Green", 80, 0.1f)
            };
            p.CoolTimeBalance = new List<CoolTimeStatus>
            {
                CoolTime("Unit", 4, 0.2f, 15), CoolTime("Build", 6, 0.2f, 15), CoolTime("Skill", 8, 0.2f, 15)
            };
            p.SizeMultiplePowers = new List<SizePower>
            {
                new SizePower { size = SizeEnum.small, multiplePower = 1f },
                new SizePower { size = SizeEnum.middle, multiplePower = 2.2f },
                new SizePower { size = SizeEnum.big, multiplePower = 5f }
            };
            p.aiUnitSpeed = new List<AiUnitSpeed>
            {
                Speed("Red", 8, 0.3f), Speed("Yellow", 7, 0.5f), Speed("Blue", 6, 0.3f), Speed("Green", 10, 0.1f)
            };
            p.NexusHpBalance = new NexusStatus { Level1Hp = 1000, HpGrowthRate = 0.25f };
            p.EnemyNexusHpBalance = new NexusStatus { Level1Hp = 800, HpGrowthRate = 0.15f };
            return p;
        }

        public static UpgradeLevelInformation Prices()
        {
            UpgradeLevelInformation p = ScriptableObject.CreateInstance<UpgradeLevelInformation>();
            p.name = "UpgradeLevelInformation";
            p.UnitUpgradePriceBalance = Price(200, 0.5f);
            p.BuildUpgradePriceBalacance = Price(250, 0.5f);
            p.MagicUpgradePriceBalance = Price(300, 0.5f);
            p.CoolTimeUpgradePriceBalance = Price(150, 0.5f);
            p.NexusUpgradePriceBalance = Price(500, 0.5f);
            p.StageRewardPriceValues = Price(200, 0.1f);
            return p;
        }
    }
}
