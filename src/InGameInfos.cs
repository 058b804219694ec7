/*
 * Serializable stage values; Percentage gives nowTimeValue as a share of TotalTimeValue.
 */
using UnityEngine;

[System.Serializable]
public struct InGameInfos
{
    public int RewardMoney;
    public float OneStarTimeValue;
    public float nowTimeValue;
    public float TotalTimeValue;

    public float Percentage()
    {
        return nowTimeValue / TotalTimeValue;
    }
}
