/*
 * A data asset, creatable from the Create menu, that holds price curves as a level-1 price plus a
 * growth rate for each upgrade kind and for stage rewards. RewardPrice adds a growth value
 * alongside its rate.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class LvUpPrice
{
    public float Level1Price;
    public float PriceGrowthRate;
}

[System.Serializable]
public class RewardPrice
{
    public float Stage1Price;
    public float PriceGrowthValue;
    public float PriceGrowthRate;    
}

[CreateAssetMenu]
public class UpgradeLevelInformation : SerializedScriptableObject
{
    public LvUpPrice UnitUpgradePriceBalance;
    public LvUpPrice BuildUpgradePriceBalacance;
    public LvUpPrice MagicUpgradePriceBalance;
    public LvUpPrice CoolTimeUpgradePriceBalance;
    public LvUpPrice NexusUpgradePriceBalance;

    public LvUpPrice StageRewardPriceValues;
}
