/*
 * Makes a one-use button that fades after use and stays dimmed on later loads, because
 * DisableTween saves true and Start reads it back. DisableTween blocks clicks at once, then fades
 * the overlay to 0.3 over one second and calls DisableButton when the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ConsumButton : MonoBehaviour
{
    public Image myImage;
    public RectTransform myTrf;

    public BoolSaver myComsumSaver;
    public Image fadeImage;
    public DOTweenAnimation HitTween;
    public Image HitIcon;
    public Text fadeText;

    // Use this for initialization
    void Start()
    {
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }

        if (myComsumSaver.GetValue())
        {
            DisableButton();
        }
    }

    public void DisableTween()
    {
        myImage.raycastTarget = false;
        myComsumSaver.SetValue(true);
        fadeImage.DOFade(0.3f, 1f).SetEase(Ease.Linear).OnComplete(DisableButton);
    }

    /// <summary>
    /// Leaves the overlay at 0.8 alpha, half-fades the icon and text, and kills the hit tween; each
    /// of these three references may be null and is skipped then.
    /// </summary>
    public void DisableButton()
    {
        Color tmpColor = fadeImage.color;
        tmpColor.a = 0.8f;
        fadeImage.color = tmpColor;

        if(HitIcon != null)
        {
            HitIcon.color = new Color(1f, 1f, 1f, 0.5f);
        }

        if(fadeText != null)
        {
            fadeText.color = new Color(1f, 1f, 1f, 0.5f);
        }

        if(HitTween != null)
        {
            HitTween.DOKill();
        }
    }
}
