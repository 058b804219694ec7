/*
 * Serializable level-one HP and growth rate, which FiledObjectManager.NexusInfoSetting copies.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class NexusStatus
{
    public float Level1Hp;
    public float HpGrowthRate;
}
