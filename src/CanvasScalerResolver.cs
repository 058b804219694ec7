/*
 * On screens at least 1.85 times taller than wide, the canvas scales by width.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerResolver : MonoBehaviour {

    private void Awake()
    {
        if ((float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth >= 1.85f)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
    }
}
