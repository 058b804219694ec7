/*
 * A pool of FireBall objects. PopObject takes the first stored fireball, or creates a new child
 * when the list is empty, and PushObject adds one back. The caller must activate a popped object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FireBallPoolManager : MonoBehaviour
{
    public FireBall poolObject;

    public System.Collections.Generic.List<FireBall> poolList;
    
    
    public FireBall PopObject()
    {
        FireBall result;
        if (poolList.Count == 0)
        {
            result = Instantiate(poolObject.gameObject).GetComponent<FireBall>();
            result.transform.parent = transform;
        }
        else
        {
            result = poolList[0];
            poolList.RemoveAt(0);
        }
        return result;
    }

    public void PushObject(FireBall pushedObject)
    {
        
        poolList.Add(pushedObject);
        
    }
}
