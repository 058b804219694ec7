/*
 * Pool of UnitInfo objects. PopObject reuses the oldest pushed unit, or instantiates a copy of
 * poolObject when the list is empty. PushObject parents a returned unit under this pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitPoolManager : MonoBehaviour
{
    public GameObject GhostObject;
    public UnitInfo poolObject;
    public List<UnitInfo> poolList;
    public UnitInfo PopObject() {
        UnitInfo result;
        if (poolList.Count == 0) {
            GameObject t = Instantiate(poolObject.gameObject);
            result = t.GetComponent<UnitInfo>();
            result.transform.SetParent(transform);
        } else {
            result = poolList[0];
            poolList.RemoveAt(0);
        }
        return result;
    }

    public void PushObject(UnitInfo pushedObject) {
        // Reparents through the unit's myTrf, so that field must be assigned.
        pushedObject.myTrf.parent = transform;
        poolList.Add(pushedObject);
    }
}
