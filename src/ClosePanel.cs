using UnityEngine;

/// <summary>
/// The title's close prompt, shown and hidden by Escape.
/// </summary>
public class ClosePanel : MonoBehaviour
{
    public void ClosePanelOnOff()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
