/*
 * Saves the no-ads flag, then shows a notice that fades in over one second, holds for one second
 * and fades out over one second before deactivating itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoAdsPopUp : MonoBehaviour
{
    public Image frame;
    public Text text;

    public void NoAdsPopUpOn()
    {
        Singleton<ValueManager>.GetInstance.NoAdsSaver.SetValue(true);
        gameObject.SetActive(true);

        // Alpha is zeroed first so the fade-in always starts from invisible.
        Color a = frame.color;
        a.a = 0;
        frame.color = a;

        Color b = text.color;
        b.a = 0;
        text.color = b;

        frame.DOFade(1, 1);
        text.DOFade(1, 1).OnComplete(NoAdsPopUpOff);
    }

    void NoAdsPopUpOff()
    {
        frame.DOFade(0, 1).SetDelay(1);
        text.DOFade(0, 1).SetDelay(1).OnComplete(() => { gameObject.SetActive(false); }) ;
    }
}
