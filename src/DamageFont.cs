/*
 * Shows a floating damage number over a world object. It places a pooled text label on the canvas,
 * then fades and lifts it for one second. When the lift finishes, the label goes back to
 * DamageFontPoolManager and is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class DamageFont : MonoBehaviour
{
    public RectTransform myCanvas;
    public DamageFontPoolManager myPoolManager;

    public RectTransform myTrf;
    public GameObject myObj;
    public Text myText;

    public void ActiveObject(Transform TargetPosition, float DamageValue) {
        Vector2 viewportPoint = Camera.main.WorldToViewportPoint(TargetPosition.position);
        // Scales the 0-to-1 viewport point by the canvas size, e.g. viewport (0.5, 0.25) on a 1080
        // by 1920 canvas gives (540, 480).
        myTrf.anchoredPosition = new Vector2(viewportPoint.x * myCanvas.sizeDelta.x, viewportPoint.y * myCanvas.sizeDelta.y);
        myObj.SetActive(true);
        // The int cast truncates, so 12.9 shows as 12.
        myText.text = ((int)DamageValue).ToString();
        // White restores the alpha that the previous fade of this reused label took to zero.
        myText.color = Color.white;
        myText.DOFade(0.0f, 1.0f).SetEase(Ease.Linear);
        // The rise lasts as long as the fade, and its completion callback returns the label to the
        // pool.
        myTrf.DOAnchorPosY(32.0f, 1f).SetRelative(true).SetEase(Ease.Linear).OnComplete(DisableObject);
    }

    public void DisableObject() {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
