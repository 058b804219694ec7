/*
 * Pool of DamageFont labels. PopObject reuses the oldest returned label, or instantiates a new one
 * when the list is empty. PushObject reparents a returned label and queues it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageFontPoolManager : MonoBehaviour
{
    public RectTransform myTrf;
    public DamageFont poolObject;
    public List<DamageFont> poolList;
    public DamageFont PopObject() {
        DamageFont result;
        if (poolList.Count == 0) {
            // New instances join poolList only once pushed back, so the list grows to the peak
            // number of labels in use.
            GameObject t = Instantiate(poolObject.gameObject);
            result = t.GetComponent<DamageFont>();
            result.transform.SetParent(transform);
        } else {
            result = poolList[0];
            poolList.RemoveAt(0);
        }
        return result;
    }

    public void PushObject(DamageFont pushedObject) {
        // Reparents under myTrf, which can differ from the transform that new instances are
        // parented to.
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
