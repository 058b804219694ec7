/*
 * Resets an attached Scrollbar to value 1 with a fixed handle size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollToTop : MonoBehaviour
{
    private Scrollbar scrollbar;

    void Awake() {
        // The Scrollbar must sit on this same GameObject. Otherwise repositionScrollbar has
        // nothing to set.
        this.scrollbar = GetComponent<Scrollbar>();
    }

    public void repositionScrollbar() {
        scrollbar.value = 1f;
        scrollbar.size = 0.08560523f;
    }
}
