/*
 * Serializable record holding a name, a walk speed and an attack wait gap.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class AiUnitSpeed
{
    public string name;
    public float WalkSpeed;
    public float attackWaitGap;
}
