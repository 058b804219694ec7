/*
 * Shows this button only in the EU region and opens the privacy window on click.
 */
using UnityEngine;

public class PrivacyButton : MonoBehaviour
{
    void Start()
    {
        transform.gameObject.SetActive(Percent.CrossPromotion.isEURegion());
    }

    public void showPrivacy() {
        Percent.CrossPromotion.showPrivacyWindow();
    }
}
