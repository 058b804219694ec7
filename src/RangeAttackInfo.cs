using UnityEngine;

/// <summary>
/// A launcher: missiles come from the pool, start at missileStartTrf and fly at Speed.
/// </summary>
[System.Serializable]
public class RangeAttackInfo
{
    public ProjectTilePoolManager myProjectTilePoolManager;
    public Transform missileStartTrf;
    public Transform missileStartTrf2;
    public float Speed;
}
