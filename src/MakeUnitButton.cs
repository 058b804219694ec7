/*
 * Switches a unit-making button between enabled, fully opaque and clickable, and disabled, half
 * transparent and ignoring raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeUnitButton : MonoBehaviour
{
    public Image myImage;

    public void EnableButton()
    {
        myImage.color = new Color(1, 1, 1, 1);
        myImage.raycastTarget = true;
    }
    
    public void DisableButton()
    {
        myImage.color = new Color(1, 1, 1, 0.5f);
        myImage.raycastTarget = false;
    }
}
