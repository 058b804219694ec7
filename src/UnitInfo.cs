/*
 * A pool entry for a unit. ActiveObject places the object at a position under the given parent,
 * activates it and calls DoGen on its AI with the side. DisableObject pushes it back to its
 * UnitPoolManager and deactivates it.
 */
using UnityEngine;

public class UnitInfo : MonoBehaviour
{
    public UnitPoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public AIObject myAIUnit;
    
    private void Awake()
    {
        if (myTrf == null)
        {
            myTrf = transform;
        }

        if (myObj == null)
        {
            myObj = gameObject;
        }
        
        if (myAIUnit == null)
        {
            myAIUnit = GetComponent<AIUnit>();

        } 
    }

    public void ActiveObject(Vector3 Position, bool isPlayerUnit, Transform parent = null)
    {
        myTrf.parent = parent;
        myTrf.position = Position;
        myObj.SetActive(true);
        myAIUnit.DoGen(isPlayerUnit);
    }

    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
