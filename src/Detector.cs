using System.Collections.Generic;using UnityEngine;

//파괴 가능한 유닛 스캔.. 가장 가까운 걸 얻음
public class Detector : MonoBehaviour
{
    /// <summary>
    /// A player-side detector searches the enemy list and an enemy-side one searches the player
    /// list. DetectLayerMask is passed on to that search.
    /// </summary>
    public LayerMask DetectLayerMask;
    public AIObject myAiUnit;
    public Transform myTrf;
    

    public float SeekArea = 10;
    
    //가까운 파괴가능한 유닛 찾기
    public DestroyableUnit GetNearestUnit()
    {
        if (myAiUnit.GetIsPalyerUnit())
        {
            return FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.GetNearestUnit(this, DetectLayerMask);
        }
        else
        {
            return FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.GetNearestUnit(this, DetectLayerMask);
        }
    }
}
