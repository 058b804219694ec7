using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component with no behavior of its own.
/// </summary>
public class TempCard : MonoBehaviour
{

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	
}
