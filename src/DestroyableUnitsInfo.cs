/*
 * Keeps one side's Nexus and its other destroyable units, and answers spatial queries over them:
 * the nearest reachable unit for a detector or a point, and the units inside a splash radius. The
 * nearest searches write tmpDistance onto the unit they pick. The splash queries return one shared
 * list, which TmpListInit must create first and which every later splash call clears and refills.
 * The Idle, StopOn, StopOff, Destroy and Push helpers forward one call at a time to the listed
 * units.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class DestroyableUnitsInfo
{
    public DestroyableUnit Nexus;
    public List<DestroyableUnit> DestroyableUnitList;
    /// <summary>
    /// Reused result buffer for both getSplashDamageUnits overloads; it stays null until
    /// TmpListInit runs.
    /// </summary>
    List<DestroyableUnit> tmpList;

    public void AddDestroyableUnit(DestroyableUnit willAddUnit)
    {
        DestroyableUnitList.Add(willAddUnit);
    }

    public void RemoveDestroyableUnit(DestroyableUnit willRemoveUnit)
    {
        DestroyableUnitList.Remove(willRemoveUnit);
    }

    /// <summary>
    /// Returns the unit with the smallest surface distance that lies within the detector's SeekArea
    /// and has no obstacle in between. It returns null when nothing qualifies or the list is empty.
    /// </summary>
    public DestroyableUnit GetNearestUnit(Detector myDetector, LayerMask DetectLayerMask)
    {
        DestroyableUnit tmpUnit = null;
        float area = myDetector.SeekArea;
        // Tutorial scenes replace the detector's own range with a fixed 256.
        if (GameManager.GetInstance.isTutorialScene) {
            area = 256.0f;
        }
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            // Subtracting attackedableRadius measures to the unit's edge: centres 10 apart with a
            // radius of 3 give 7, so a large unit can count as in range before its centre does.
            float distance = Vector3.Distance(myDetector.myTrf.localPosition, DestroyableUnitList[i].myTrf.localPosition) - DestroyableUnitList[i].attackedableRadius;
            if (distance < area && !ObstacleChecker(myDetector, DestroyableUnitList[i], DetectLayerMask))
            {
                // The strict comparison keeps the earlier unit on ties. tmpDistance is stored on
                // the unit itself so the next candidate can be compared against it.
                if (tmpUnit == null)
                {
                    tmpUnit = DestroyableUnitList[i];
                    tmpUnit.tmpDistance = distance;
                }
                else if (tmpUnit.tmpDistance > distance)
                {
                    tmpUnit = DestroyableUnitList[i];
                    tmpUnit.tmpDistance = distance;
                }
            }
        }
        return tmpUnit;
    }

    /// <summary>
    /// Casts a ray from the seeker toward the enemy, limited to the distance between them; any hit
    /// on DetectLayerMask counts as blocked.
    /// </summary>
    bool ObstacleChecker(Detector Seeker, DestroyableUnit enemy, LayerMask DetectLayerMask)
    {
        RaycastHit hit;
        if (Physics.Raycast(Seeker.myTrf.localPosition,
             (enemy.myTrf.localPosition - Seeker.myTrf.localPosition).normalized, out hit,
             Vector3.Distance(enemy.myTrf.localPosition, Seeker.myTrf.localPosition), DetectLayerMask))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Same nearest search around an arbitrary point, with no tutorial override and no obstacle
    /// test.
    /// </summary>
    public DestroyableUnit GetNearestUnit(Vector3 Position, float Area)
    {
        DestroyableUnit tmpUnit = null;
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            float distance = Vector3.Distance(Position, DestroyableUnitList[i].myTrf.localPosition) - DestroyableUnitList[i].attackedableRadius;
            if (distance < Area)
            {
                if (tmpUnit == null)
                {
                    tmpUnit = DestroyableUnitList[i];
                    tmpUnit.tmpDistance = distance;
                }
                else if (tmpUnit.tmpDistance > distance)
                {
                    tmpUnit = DestroyableUnitList[i];
                    tmpUnit.tmpDistance = distance;
                }
            }
        }
        return tmpUnit;
    }

    /// <summary>
    /// Must run before either getSplashDamageUnits overload, since both clear this list first.
    /// </summary>
    public void TmpListInit() {
        tmpList = new List<DestroyableUnit>(512);
    }
    /// <summary>
    /// Collects units whose centre lies within gap of the target, inclusive and ignoring their
    /// radius, leaving out the target itself. The Nexus is added when it is in range. The result is
    /// the shared buffer, so a caller must finish with it before another splash query refills it.
    /// </summary>
    public List<DestroyableUnit> getSplashDamageUnits(DestroyableUnit targetUnit, float gap) {
        tmpList.Clear();
        for (int i = 0; i < DestroyableUnitList.Count; i++) {
            if(targetUnit != DestroyableUnitList[i] && Vector3.Distance(targetUnit.myTrf.localPosition, DestroyableUnitList[i].myTrf.localPosition) <= gap) {
                tmpList.Add(DestroyableUnitList[i]);
            }
        }
        // The Nexus is tested on its own, outside the DestroyableUnitList loop.
        if (Vector3.Distance(targetUnit.myTrf.localPosition, Nexus.myTrf.localPosition) <= gap) {
            tmpList.Add(Nexus);
        }
        return tmpList;
    }

    /// <summary>
    /// Same collection around a point; here no unit is excluded.
    /// </summary>
    public List<DestroyableUnit> getSplashDamageUnits(Vector3 pivot, float gap) {
        tmpList.Clear();
        for (int i = 0; i < DestroyableUnitList.Count; i++) {
            if (Vector3.Distance(pivot, DestroyableUnitList[i].myTrf.localPosition) <= gap) {
                tmpList.Add(DestroyableUnitList[i]);
            }
        }
        if (Vector3.Distance(pivot, Nexus.myTrf.localPosition) <= gap) {
            tmpList.Add(Nexus);
        }
        return tmpList;
    }

    public void IdleAll()
    {
        int length = DestroyableUnitList.Count;
        for (int i = 0; i < length; i++)
        {
            DestroyableUnitList[i].SetIdle();
        }
    }

    public void StopOnAll() {
        int length = DestroyableUnitList.Count;
        for (int i = 0; i < length; i++) {
            DestroyableUnitList[i].SetStopOn();
        }
    }

    public void StopOffAll() {
        int length = DestroyableUnitList.Count;
        for (int i = 0; i < length; i++) {
            DestroyableUnitList[i].SetStopOff();
        }
    }

    /// <summary>
    /// The count is taken before the loop and index 0 is used each time, so BeforeDestroy runs that
    /// many times on whichever unit is first at that moment.
    /// </summary>
    public void DestroyAll()
    {
        int length = DestroyableUnitList.Count;
        for (int i = 0; i < length; i++)
        {
            DestroyableUnitList[0].BeforeDestroy();
        }
    }

    /// <summary>
    /// Same pattern: instantPush runs count-many times on whichever unit is currently first.
    /// </summary>
    public void PushAll() {
        int length = DestroyableUnitList.Count;
        for (int i = 0; i < length; i++) {
            DestroyableUnitList[0].instantPush();
        }
    }
}
