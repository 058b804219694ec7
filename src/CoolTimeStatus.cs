/*
 * Serializable record of a name, a level-one cool time, a ReduceTime value and a MaxLevel cap.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class CoolTimeStatus
{
    public string name;
    public float Level1CoolTime;
    public float ReduceTime;
    public int MaxLevel;
}
