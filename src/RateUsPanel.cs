/*
 * Bobs this panel up and down without end: after delayTime it rises by UpValue, holds there for
 * maintainTime, then falls back, with each tween starting the other when it completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RateUsPanel : MonoBehaviour
{
    public RectTransform myTrf;
    public float delayTime = 1.5f;
    public float maintainTime = 1f;
    public float UpValue = 100;
    public float UpTime = 0.5f;
    public Ease UpEase = Ease.OutQuad;
    public Ease DownEase = Ease.OutQuad;

    private void Awake()
    {
        myTrf = GetComponent<RectTransform>();
        Invoke("StarUp", delayTime);
    }
    

    public void StarUp()
    {
        // SetRelative makes the move an offset from the current anchored Y, so a rise followed by
        // a fall returns the panel to where it started.
        myTrf.DOAnchorPosY(UpValue, UpTime, false).SetRelative().SetEase(UpEase).OnComplete(StarDown);
    }
    public void StarDown()
    {
        myTrf.DOAnchorPosY(-UpValue, UpTime, false).SetRelative().SetEase(DownEase).SetDelay(maintainTime).OnComplete(StarUp);
    }
}
