/*
 * Pool of Projecttile objects. PopObject reuses the oldest pushed projectile, or instantiates
 * ObstacleObject when the list is empty. PushObject parents a returned projectile back under this
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectTilePoolManager : MonoBehaviour
{
    public Projecttile ObstacleObject;
    public List<Projecttile> poolList;
    public Projecttile PopObject()
    {
        Projecttile tmpGen;
        if (poolList.Count == 0)
        {
            // New instances join poolList only when pushed back; activation is left to
            // ActiveObject.
            tmpGen = Instantiate(ObstacleObject.gameObject).GetComponent<Projecttile>();
            tmpGen.transform.SetParent(transform);
        }
        else
        {
            tmpGen = poolList[0];
            poolList.RemoveAt(0);
        }
        return tmpGen;
    }

    public void PushObject(Projecttile pushedObject)
    {
        pushedObject.myTrf.SetParent(transform);
        poolList.Add(pushedObject);
    }
}
