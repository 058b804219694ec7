/*
 * Keeps the attached object alive across scene loads.
 */
using UnityEngine;

public class DontDestroyTHis : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
