/*
 * Keeps a free list of ParticleObject instances. PopObject reuses one when the list has any, and
 * otherwise clones poolObject under this manager. PushObject puts an instance back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlePoolManager : MonoBehaviour
{
    public ParticleObject poolObject;

    public List<ParticleObject> poolList;

    public ParticleObject PopObject()
    {
        ParticleObject tmpObject;

        if (poolList.Count == 0)
        {
            tmpObject = Instantiate(poolObject.gameObject).GetComponent<ParticleObject>();
            tmpObject.transform.parent = transform;
        }
        else
        {
            // Taking from the front while PushObject appends makes reuse first-in, first-out.
            tmpObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmpObject;
    }

    public void PushObject(ParticleObject pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
