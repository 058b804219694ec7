/*
 * Serializable pair of a SizeEnum value and its power multiplier.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class SizePower
{
    public SizeEnum size;
    public float multiplePower;
}
