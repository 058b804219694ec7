/*
 * Shows or hides a loading page and sets its fill amount, and LoadingTest runs a one-second demo
 * fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    public GameObject myGameObject;
    public Image LoadingBarImage;

    public void OnLoadingPage()
    {
        myGameObject.SetActive(true);
    }

    public void OffLoadingPage()
    {
        myGameObject.SetActive(false);
    }

    public void SetLoadingBarValue(float Value)
    {
        LoadingBarImage.fillAmount = Value;
    }

    public void LoadingTest () {
        OnLoadingPage();
        StartCoroutine(TestLoadingBar());
    }

    /// <summary>
    /// Fills the bar from 0 to 1 using accumulated frame time, then clamps at 1 and hides the page.
    /// At 60 fps each step adds about 0.017.
    /// </summary>
    IEnumerator TestLoadingBar()
    {
        float i = 0;
        LoadingBarImage.fillAmount = 0;
        while (true)
        {
            i += Time.deltaTime;
            if (i >= 1)
            {
                i = 1f;
                LoadingBarImage.fillAmount = i;
                OffLoadingPage();
                break;
            }
            LoadingBarImage.fillAmount = i;
            yield return null;

        }
    }
}
