/*
 * Serializable record of a name, a level-one power and its growth rate.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class MagicStatus
{
    public string name;
    public float Level1Power;
    public float PowerGrowthRate;
}
