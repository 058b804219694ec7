/*
 * Serializable record of a name, level-one HP and power, and each one's growth rate.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class AiUnitStatus
{
    public string name;
    public float Level1Hp;
    public float HpGrowthRate;
    public float Level1Power;
    public float PowerGrowthRate;
}
