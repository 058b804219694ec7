/*
 * MonoBehaviour whose Start and Update methods are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameValueManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
